/*
 * Holds a material reference assigned in the Unity inspector.
 */
using UnityEngine;

public class ProductScript : MonoBehaviour {

	public Material instanceMaterial;

}
