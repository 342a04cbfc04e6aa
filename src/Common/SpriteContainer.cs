/*
 * Holds two inspector-assigned sprites for disabled and enabled states.
 */
using UnityEngine;

namespace Assets.Scripts.Common
{
    public class SpriteContainer : MonoBehaviour
    {
        public Sprite DisabledSprite;
        public Sprite EnabledSprite;
    }
}
