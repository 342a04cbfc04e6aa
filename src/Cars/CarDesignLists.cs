/*
 * Declares the numbered design colors and graffiti a car can carry, plus a delegate that reports a
 * selected key as a plain int. NeedCarWithColor casts values stored per car part to
 * DesignColorPart, so the numbers here must match those stored values.
 */
using System;

namespace Assets.Scripts.Cars
{
	[Serializable]
	public enum DesignColorPart
	{
		None = 0,
		Color1 = 1,
		Color2 = 2,
		Color3 = 3,
		Color4 = 4,
		Color5 = 5,
		Color6 = 6,
		Color7 = 7,
		Color8 = 8,
		Color9 = 9,
		Color10 = 10,
		Color11 = 11,
		Color12 = 12,
		Color13 = 13,
		Color14 = 14,
		Color15 = 15,
		Color16 = 16,
		Color17 = 17,
		Color18 = 18,
		Color19 = 19,
		Color20 = 20,
		Color21 = 21,
		Color22 = 22,
		Color23 = 23,
		Color24 = 24,
		Color25 = 25,		
	}

	[Serializable]
	public enum DesignGraffitiPart
	{
		None = 0,
		Graffiti1 = 1,
		Graffiti2 = 2,
		Graffiti3 = 3,
		Graffiti4 = 4,
		Graffiti5 = 5,
		Graffiti6 = 6,
		Graffiti7 = 7,
		Graffiti8 = 8,
		Graffiti9 = 9,
		Graffiti10 = 10,
		Graffiti11 = 11,
		Graffiti12 = 12,
		Graffiti13 = 13,
		Graffiti14 = 14,
		Graffiti15 = 15,
		Graffiti16 = 16,
		Graffiti17 = 17,
		Graffiti18 = 18,
		Graffiti19 = 19,
		Graffiti20 = 20,
		Graffiti21 = 21,
		Graffiti22 = 22,
		Graffiti23 = 23,
		Graffiti24 = 24,
		/// <summary>
		/// Numbering jumps from 24 to 51, so an int from 25 to 50 cast to this enum has no named
		/// member.
		/// </summary>
		Graffiti51 = 51,
		Graffiti52 = 52,
		Graffiti53 = 53,
		Graffiti54 = 54,
		Graffiti55 = 55,
		Graffiti56 = 56,
		Graffiti57 = 57,
		Graffiti58 = 58,
		Graffiti59 = 59,
		Graffiti60 = 60,
		Graffiti61 = 61,
		Graffiti62 = 62,
		Graffiti63 = 63,
		Graffiti64 = 64,	
	}

	public delegate void ChangeSelectedDesignPart(int key);
}
