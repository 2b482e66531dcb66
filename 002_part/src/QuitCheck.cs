/*
 * Survives scene loads and quits the application whenever the Escape key goes down.
 */
using UnityEngine;

[System.Serializable]
public class QuitCheck : MonoBehaviour
{
		public virtual void Start()
		{
				DontDestroyOnLoad(this.gameObject);
				DontDestroyOnLoad(this);
		}

		public virtual void Update()
		{
				if (Input.GetKeyDown(KeyCode.Escape))
						Application.Quit();
		}
		public virtual void Main(){}
}
