/*
 * Inspector settings for a race layout; the tooltips describe map type, loading zone (pipe 0,
 * elevator 1), unloading zones in order (pipe 0, garage 1) and obstacle counts between zones.
 */
using UnityEngine;

namespace Assets.Scripts.Game {
    public class RaceInfo : MonoBehaviour {
        [Tooltip("Тип карты")]
        public MapType Map;
        [Tooltip("Зона загрузки:\nтруба(0) элеватор(1)")]
        public LoadType Load;
        [Tooltip("Зоны выгрузки по порядку:\nтруба(0) гараж(1)")]
        public UnloadType[] Unload;
        [Tooltip("Кол-во препятствий между загрузкой и зонами выгрузки")]
        public int[] CountLet;
    }
}
