using UnityEngine;

namespace Assets.Scripts.Attributes
{
	/// <summary>
	/// Массив атрибутов.  
	/// </summary>
	public class ArrayAttribute : PropertyAttribute
    {}
}
