using UnityEngine;

/// <summary>
/// Starts the store: creates the store manager from its prefab (named "StoreManager(Clone)").
/// </summary>
[System.Serializable]
public class Bootloader : MonoBehaviour
{

		public GameObject StoreManager;
		public virtual void Start()
		{
				Instantiate(StoreManager);
		}
		public virtual void Main(){}
}
