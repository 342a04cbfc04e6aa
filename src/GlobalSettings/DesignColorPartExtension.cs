using System;
using System.Linq;
using Assets.Scripts.Cars;
using UnityEngine;

namespace Assets.Scripts.GlobalSettings
{
	public static class DesignColorPartExtension
	{
		/// <summary>
		/// 4294967295 ok - "white"
		/// 3840733695 ok - "lightpurple"
		/// 2998320383 ok - "brown"
		/// 2055901951 ok - "magenta"
		/// 1212697343 ok - "loggerhead"
		/// 4227249407 ok - "lime"
		/// 4225832959 ok - "khaki"
		/// 4138148351 ok - "jasmine"
		/// 3792258815 ok - "silkpink"
		/// 3138199039 ok - "pistachio"
		/// 3134000895 ok - "weldondblue"
		/// 530526207 ok - "peacockblue"
		/// 5917183 ok - "deeplilac"
		/// 3873234431 ok - "orchid"
		/// 2708487679 ok - "brightblue"
		/// 2774287871 ok - "brightsalad"
		/// 1563369727 ok - "neonblue"
		/// 3686430719 ok - "lightblue"
		/// 2846332415 ok - "sapphire"
		/// 1767007743 ok - "ultramarine"
		/// 3404331263 ok - "lavender"
		/// 1555349247 ok - "indigo"
		/// 42388479 ok - "darkpurple"
		/// 590046975 ok - "neonorange"
		/// 420944639 ok - "ananas"
		/// </summary>
		/// <param name="value">RGBA: R - большой (0), B - малый (3)</param>
		/// <returns></returns>
		public static Color ConvertColor(UInt32 value)
		{
			// GetBytes follows machine byte order; on little-endian devices bytes[3] is the high
			// byte, so the value reads as 0xRRGGBBAA.
			var bytes = BitConverter.GetBytes(value);
			return new Color(bytes[3] / 255.0f, bytes[2] / 255.0f, bytes[1] / 255.0f, bytes[0] / 255.0f);
		}

		/// <summary>
		/// Order must match DesignColorPart values minus 1, since GetColor indexes by colorKey - 1.
		/// </summary>
		private static readonly Color[] Colors =
		{
			ConvertColor(4294967295), //"White",
			ConvertColor(3840733695), //"LightPurple",
			ConvertColor(2998320383), //"Brown",
			ConvertColor(2055901951), //"Magenta",
			ConvertColor(1212697343), // "Loggerhead"
			ConvertColor(4227249407), // "Lime"
			ConvertColor(4225832959), // "Khaki"
			ConvertColor(4138148351), // "Jasmine"
			ConvertColor(3792258815), // "SilkPink"
			ConvertColor(3138199039), // "Pistachio"
			ConvertColor(3134000895), // "WeldonDBlue"
			ConvertColor(530526207), // "PeacockBlue"
			ConvertColor(5917183), // "DeepLilac"
			ConvertColor(3873234431), // "Orchid"
			ConvertColor(2708487679), // "BrightBlue"
			ConvertColor(2774287871), // "BrightSalad"
			ConvertColor(1563369727), // "NeonBlue"
			ConvertColor(3686430719), // "LightBlue"
			ConvertColor(2846332415), // "Sapphire"
			ConvertColor(1767007743), // "Ultramarine"
			ConvertColor(3404331263), // "Lavender"
			ConvertColor(1555349247), // "Indigo"
			ConvertColor(42388479), // "DarkPurple"
			ConvertColor(590046975), // "NeonOrange"
			ConvertColor(420944639), // "Ananas"

		};

		/// <summary>Получить цвет</summary>
		/// <param name="colorKey">Начинается с 1. 0 - У машин с нулевыми цветами</param>
		/// <returns> </returns>
		public static Color GetColor(this int colorKey)
		{
			// Keys start at 1; a key of 0 or above 25 throws on the array access.
			return Colors[colorKey - 1];
		}

		/// <summary>Получить цвет</summary>
		/// <returns> </returns>
		public static Color GetColor(this DesignColorPart color)
		{
			return GetColor((int)color);
		}

		/// <summary>
		/// Has more entries than Colors, so price lookups accept keys up to 35 while GetColor
		/// accepts only up to 25.
		/// </summary>
		private static readonly float[] RatePrice =
		{
			0.1f, // White = 1;
			0.1f, // LightPurple = 2;
			0.1f, // Brown = 3;
			0.1f, // Magenta = 4;
			0.1f, // Loggerhead = 5;
			0.1f, // Lime = 6;
			0.1f, // Khaki = 7;
			0.1f, // Jasmine = 8;
			0.1f, // SilkPink = 9;
			0.1f, // Pistachio = 10;
			0.1f, // WeldonDBlue = 11;
			0.1f, // PeacockBlue = 12;
			0.1f, // DeepLilac = 13;
			0.1f, // Orchid = 14;
			0.1f, // BrightBlue = 15;
			0.1f, // BrightSalad = 16;
			0.1f, // NeonBlue = 17;
			0.1f, // LightBlue = 18;
			0.1f, // Sapphire = 19;
			0.1f, // Ultramarine = 20;
			0.1f, // Lavender = 21;
			0.1f, // Indigo = 22;
			0.1f, // DarkPurple = 23;
			0.1f, // NeonOrange = 24;
			0.1f, // Ananas = 25;
			0.1f, // Carbon = 26;
			0.1f,
			0.1f,
			0.1f,
			0.1f,
			0.1f,
			0.1f,
			0.1f,
			0.1f,
			0.1f
		};

		public static float GetRatePrice(this int colorKey)
		{
			return RatePrice[colorKey - 1];
		}

		/// <summary>
		/// Every graffiti offers the 25 DesignColorPart colours.
		/// </summary>
		public static DesignColorPart[] GetSupportColors(this int graffitiKey)
		{
			return Enum.GetValues(typeof(DesignColorPart)).Cast<DesignColorPart>()
				.Where(c => c != DesignColorPart.None).ToArray();
		}
	}
}
