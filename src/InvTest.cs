/*
 * Inspector debug helper: ticking go copies the current panel singletons into the three fields
 * once, then clears go.
 */
using UnityEngine;

public class InvTest : MonoBehaviour 
{
	public bool go;

	public InventoryPanel ipBase;
	public InventoryBackpack ipBack;
	public InventoryEquipped ipEq;

	void Update ()
	{
		if(go)
		{
			ipBase = InventoryPanel.Instance;
			ipBack = InventoryBackpack.Instance;
			ipEq = InventoryEquipped.Instance;

			go = false;
		}
	}
}
