/*
 * Relays StartUpHuggable to the assigned boss, which releases its held projectile.
 */
using UnityEngine;

public class BOSSBearzerkerLaunchHelper : MonoBehaviour{
	/// <summary>
	/// Must be assigned before the call arrives.
	/// </summary>
	public BOSSBearzerker boss;
	
	public void StartUpHuggable()
	{
		boss.StartUpHuggable();
	}
}
