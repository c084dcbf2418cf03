/*
 * Scene references used by PlanetController's background animation, assigned in the Unity
 * inspector.
 */
using UnityEngine;

public class PlanetsRefs : MonoBehaviour
{
	/// <summary>
	/// Entry i is paired with the Planets value i + 1, so the order must follow that enum.
	/// </summary>
	public Transform[] planets;
	public GameObject planet;
	public Camera cam;
	public SpriteRenderer space;
	public SpriteRenderer spaceGlow;
	public SpriteRenderer galaxy;
	public SpriteRenderer sun;
	public SpriteRenderer moon;
	public SpriteRenderer[] stars;
	public Transform starsTransform;
	public Transform earthTransform;
	public Transform shootingStar;
	public Transform rocket;
	public Animation rocketAnim;
	public Transform satellite;
	public Animation satelliteAnim;
	public Transform plane;
	public Animation planeAnim;
}
