/*
 * Keeps a static map from string keys to Sprites loaded from Resources. Init fills it by loading
 * three sprite sheets and storing each listed sprite found in a sheet under its paired key;
 * GetSprite(key) reads those keys and throws for anything absent. GetSprite(atlasName, spriteName)
 * reads or lazily loads under the key atlasName/spriteName. Clear empties the map, and
 * LoadingController.NavigateToAsync calls it on each run, so entries from Init are lost until Init
 * runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Common
{
    public static class SpriteCache
    {
        /// <summary>
        /// Keys come from two sources: the second strings passed to AddSprites, and atlasName + '/'
        /// + spriteName from the two-argument GetSprite. A value can be null when a lazily
        /// requested sprite is missing.
        /// </summary>
        private static readonly Dictionary<string, Sprite> _cachedSprites = new Dictionary<string, Sprite>();

        public static void Init()
        {
            // The pair's first string is the sprite's name inside the sheet and the second is its
            // cache key. cup_1 appears both here and in MenuCommon_0 without clashing because
            // their keys differ, SpriteSheets/MenuMapInfo/cup_1 versus
            // SpriteSheets/MenuCommon_0/cup_1.
            AddSprites("SpriteSheets/MenuMapInfo",
                new KeyValuePair<string, string>[]
                {
                    new KeyValuePair<string, string>("cup_0", "SpriteSheets/MenuMapInfo/cup_0"),
                    new KeyValuePair<string, string>("cup_1", "SpriteSheets/MenuMapInfo/cup_1"),

                    new KeyValuePair<string, string>("ScrollBackground_1", "SpriteSheets/MenuMapInfo/ScrollBackground_1"),
                    new KeyValuePair<string, string>("ScrollBackground_2", "SpriteSheets/MenuMapInfo/ScrollBackground_2"),
                    new KeyValuePair<string, string>("ScrollBackground_3", "SpriteSheets/MenuMapInfo/ScrollBackground_3"),
                    new KeyValuePair<string, string>("ScrollBackground_4", "SpriteSheets/MenuMapInfo/ScrollBackground_4"),
                    new KeyValuePair<string, string>("ScrollBackground_5", "SpriteSheets/MenuMapInfo/ScrollBackground_5"),
                    new KeyValuePair<string, string>("ScrollBackground_6", "SpriteSheets/MenuMapInfo/ScrollBackground_6"),
                    new KeyValuePair<string, string>("ScrollBackground_7", "SpriteSheets/MenuMapInfo/ScrollBackground_7"),

                    new KeyValuePair<string, string>("BigMode_1", "SpriteSheets/MenuMapInfo/BigMode_1"),
                    new KeyValuePair<string, string>("BigMode_2", "SpriteSheets/MenuMapInfo/BigMode_2"),
                    new KeyValuePair<string, string>("BigMode_3", "SpriteSheets/MenuMapInfo/BigMode_3"),
                    new KeyValuePair<string, string>("BigMode_4", "SpriteSheets/MenuMapInfo/BigMode_4"),
                    new KeyValuePair<string, string>("BigMode_5", "SpriteSheets/MenuMapInfo/BigMode_5"),
                });

            // Entries such as Petrol and the Graffiti names use the bare sprite name as key. Those
            // can only be read through GetSprite(key), because the two-argument overload always
            // builds a key containing '/'.
            AddSprites("SpriteSheets/MenuCommon_0",
                new KeyValuePair<string, string>[]
                {
                    new KeyValuePair<string, string>("cup_1", "SpriteSheets/MenuCommon_0/cup_1"),

                    new KeyValuePair<string, string>("Mode_1", "SpriteSheets/MenuCommon_0/Mode_1"),
                    new KeyValuePair<string, string>("Mode_2", "SpriteSheets/MenuCommon_0/Mode_2"),
                    new KeyValuePair<string, string>("Mode_3", "SpriteSheets/MenuCommon_0/Mode_3"),
                    new KeyValuePair<string, string>("Mode_4", "SpriteSheets/MenuCommon_0/Mode_4"),
                    new KeyValuePair<string, string>("Mode_5", "SpriteSheets/MenuCommon_0/Mode_5"),

                    new KeyValuePair<string, string>("Petrol", "Petrol"),

                    new KeyValuePair<string, string>("Graffiti_2", "Graffiti_2"),
                    new KeyValuePair<string, string>("Graffiti_3", "Graffiti_3"),
                    new KeyValuePair<string, string>("Graffiti_5", "Graffiti_5"),
                    new KeyValuePair<string, string>("Graffiti_14", "Graffiti_14"),
                    new KeyValuePair<string, string>("Graffiti_24", "Graffiti_24"),
                    new KeyValuePair<string, string>("Graffiti_55", "Graffiti_55"),
                    new KeyValuePair<string, string>("Graffiti_59", "Graffiti_59"),
                    new KeyValuePair<string, string>("Graffiti_60", "Graffiti_60"),
                    new KeyValuePair<string, string>("Graffiti_9", "Graffiti_9"),
                });
            // Keys written as sheet path plus '/' plus name, like SpriteSheets/MenuCommon_1/Map_1,
            // match what GetSprite("SpriteSheets/MenuCommon_1", "Map_1") builds, so both overloads
            // find them.
            AddSprites("SpriteSheets/MenuCommon_1",
                new KeyValuePair<string, string>[]
                {
                    new KeyValuePair<string, string>("cup_0", "SpriteSheets/MenuCommon_1/cup_0"),

                    new KeyValuePair<string, string>("Engine", "Engine"),
                    new KeyValuePair<string, string>("Engine_max", "Engine_max"),

                    new KeyValuePair<string, string>("Transmission", "Transmission"),
                    new KeyValuePair<string, string>("Transmission_max", "Transmission_max"),

                    new KeyValuePair<string, string>("Suspension", "Suspension"),
                    new KeyValuePair<string, string>("Suspension_max", "Suspension_max"),

                    new KeyValuePair<string, string>("Wheel", "Wheel"),
                    new KeyValuePair<string, string>("Wheel_max", "Wheel_max"),

                    new KeyValuePair<string, string>("Petrol_max", "Petrol_max"),

                    new KeyValuePair<string, string>("Map_1", "SpriteSheets/MenuCommon_1/Map_1"),
                    new KeyValuePair<string, string>("Map_2", "SpriteSheets/MenuCommon_1/Map_2"),
                    new KeyValuePair<string, string>("Map_3", "SpriteSheets/MenuCommon_1/Map_3"),
                    new KeyValuePair<string, string>("Map_4", "SpriteSheets/MenuCommon_1/Map_4"),
                    new KeyValuePair<string, string>("Map_5", "SpriteSheets/MenuCommon_1/Map_5"),
                    new KeyValuePair<string, string>("Map_6", "SpriteSheets/MenuCommon_1/Map_6"),
                    new KeyValuePair<string, string>("Map_7", "SpriteSheets/MenuCommon_1/Map_7"),

                    new KeyValuePair<string, string>("Graffiti_1", "Graffiti_1"),
                    new KeyValuePair<string, string>("Graffiti_4", "Graffiti_4"),
                    new KeyValuePair<string, string>("Graffiti_51", "Graffiti_51"),
                    new KeyValuePair<string, string>("Graffiti_52", "Graffiti_52"),
                    new KeyValuePair<string, string>("Graffiti_53", "Graffiti_53"),
                    new KeyValuePair<string, string>("Graffiti_54", "Graffiti_54"),
                    new KeyValuePair<string, string>("Graffiti_6", "Graffiti_6"),
                    new KeyValuePair<string, string>("Graffiti_7", "Graffiti_7"),
                    new KeyValuePair<string, string>("Graffiti_8", "Graffiti_8"),
                    new KeyValuePair<string, string>("Graffiti_0", "Graffiti_0"),
                    new KeyValuePair<string, string>("Graffiti_10", "Graffiti_10"),
                    new KeyValuePair<string, string>("Graffiti_11", "Graffiti_11"),
                    new KeyValuePair<string, string>("Graffiti_12", "Graffiti_12"),
                    new KeyValuePair<string, string>("Graffiti_13", "Graffiti_13"),
                    new KeyValuePair<string, string>("Graffiti_15", "Graffiti_15"),
                    new KeyValuePair<string, string>("Graffiti_16", "Graffiti_16"),
                    new KeyValuePair<string, string>("Graffiti_17", "Graffiti_17"),
                    new KeyValuePair<string, string>("Graffiti_18", "Graffiti_18"),
                    new KeyValuePair<string, string>("Graffiti_19", "Graffiti_19"),
                    new KeyValuePair<string, string>("Graffiti_20", "Graffiti_20"),
                    new KeyValuePair<string, string>("Graffiti_21", "Graffiti_21"),
                    new KeyValuePair<string, string>("Graffiti_22", "Graffiti_22"),
                    new KeyValuePair<string, string>("Graffiti_23", "Graffiti_23"),
                    new KeyValuePair<string, string>("Graffiti_56", "Graffiti_56"),
                    new KeyValuePair<string, string>("Graffiti_57", "Graffiti_57"),
                    new KeyValuePair<string, string>("Graffiti_58", "Graffiti_58"),
                    new KeyValuePair<string, string>("Graffiti_61", "Graffiti_61"),
                });
        }

        /// <summary>
        /// Keys from Init are not reloaded afterward; the two-argument GetSprite refills its own
        /// keys lazily on demand.
        /// </summary>
        public static void Clear()
        {
            _cachedSprites.Clear();
        }

        /// <summary>
        /// Loads every Sprite under atlasName, then checks each one against the pairs by name. For
        /// a matching sprite only the first pair with that name is used, and its second string
        /// becomes the key; if that key is already cached, the earlier sprite is kept. Listed names
        /// the sheet lacks are skipped without error, and the work grows with sprites times pairs.
        /// </summary>
        public static void AddSprites(string atlasName, KeyValuePair<string, string>[] spriteNames)
        {
            var sprites = Resources.LoadAll<Sprite>(atlasName);

            foreach (var sprite in sprites)
            {
                foreach (var pair in spriteNames)
                {
                    if (sprite.name == pair.Key)
                    {
                        // Checking with ContainsKey lets Init run again after Clear, or twice in a
                        // row, without Dictionary.Add throwing on a duplicate key.
                        if (!_cachedSprites.ContainsKey(pair.Value))
                            _cachedSprites.Add(pair.Value, sprite);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only finds keys already cached and never loads. It throws ArgumentOutOfRangeException
        /// for a key that Init did not add, that its sheet lacked, or that Clear removed.
        /// </summary>
        public static Sprite GetSprite(string key)
        {
            Sprite sprite;
            if (!_cachedSprites.TryGetValue(key, out sprite))
            {
                throw new ArgumentOutOfRangeException("key", "unknown key: " + key);
            }
            return sprite;
        }

        /// <summary>
        /// Builds the key as atlasName/spriteName. On a miss it loads the whole sheet, picks the
        /// first sprite with that name and caches it. If no sprite matches, null is cached and
        /// returned, and later calls return that null without loading again.
        /// </summary>
        public static Sprite GetSprite(string atlasName, string spriteName)
        {
            Sprite sprite;
            var key = atlasName + '/' + spriteName;
            if (!_cachedSprites.TryGetValue(key, out sprite))
            {
                Debug.Log("Load new sprite!!! atlasName: " + atlasName + " spriteName: " + spriteName);
                sprite = Resources.LoadAll<Sprite>(atlasName).FirstOrDefault(s => s.name == spriteName);
                // Add cannot hit a duplicate here because TryGetValue has just missed this key.
                _cachedSprites.Add(key, sprite);
            }

            return sprite;
        }
    }
}
