using UnityEngine;

/// <summary>A display ship in the shipyard; shipSource is the Ship prefab it sells.</summary>
public class ShipFake : MonoBehaviour
{
	public Ship shipSource;
}
