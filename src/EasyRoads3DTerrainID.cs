/*
 * Holds one serialized string identifier on a component, with no behaviour.
 */
using UnityEngine;

public class EasyRoads3DTerrainID : MonoBehaviour {
    		public string terrainid;
}
