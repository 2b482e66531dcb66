using UnityEngine;

/// <summary>
/// Holds a reference to the store manager prefab and does nothing on its own.
/// </summary>
[System.Serializable]
public class Bootloader : MonoBehaviour
{

		public GameObject StoreManager;
		public virtual void Start()
		{

		}
		public virtual void Main(){}
}
