/*
 * While shining, turns this object to the camera's forward direction and draws a beam from it with
 * a two-point LineRenderer. If the beam's ray hits an object named "PatrickStatue", that object is
 * destroyed. TakeItem starts shining unless the lens is already shining or has been disabled.
 * Deshine stops the beam, restores the starting rotation and collapses the line to a single point.
 * Hitting the statue disables the lens for good, while moving too far from the camera only stops
 * the current beam.
 */
using UnityEngine;

[System.Serializable]
public class LensScript : MonoBehaviour {

	public float distToPlayer = 20.0f;	// distance away from player camera
	private GameObject cameraObject;
	public float maxDistance = 1000.0f;
	public Color lineColor = Color.white;
	public float lineWidth = 0.2f;
	private int numPoints = 2;

	private bool shining = false;
	private bool canShine = true;

	private Quaternion originalRotation;

	// Use this for initialization
	public virtual void Start() 
	{
		cameraObject = GameObject.Find("Main Camera");
		originalRotation = transform.rotation;

		// The LineRenderer is added at runtime, and Update and Deshine fetch it with GetComponent,
		// so Start must run before either of them.
		LineRenderer lineRenderer = (LineRenderer)gameObject.AddComponent("LineRenderer");
		lineRenderer.material = new Material(Shader.Find("Unlit/Texture"));
		lineRenderer.SetColors(lineColor, lineColor);
		lineRenderer.SetWidth(lineWidth, lineWidth);
		lineRenderer.SetVertexCount(numPoints);
	}
	
	// Update is called once per frame
	public virtual void Update() 
	{
		if (shining)
		{
			Vector3 cameraVector = cameraObject.transform.forward;

			transform.forward = cameraVector;
			LineRenderer lineRenderer = (LineRenderer)GetComponent(typeof(LineRenderer));
			lineRenderer.SetPosition(0, transform.position);
			// The line is always drawn at the full maxDistance, whatever the ray hits.
			lineRenderer.SetPosition(1, transform.position + transform.forward * maxDistance);

			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(transform.position, cameraVector, out hit, maxDistance))
            {
				if (hit.collider.gameObject.name == "PatrickStatue") 
				{
					Destroy(hit.collider.gameObject);
					canShine = false;
					Deshine(lineRenderer);
				}
			}
				
			// Squared lengths avoid a square root: with the default of 20 the beam stops once the
			// lens is more than 20 units from the camera, that is, once the squared distance
			// passes 400.
			if ((transform.position - cameraObject.transform.position).sqrMagnitude > distToPlayer * distToPlayer)
				Deshine(lineRenderer);
		}
	}
	
	public virtual void Deshine(LineRenderer lineRenderer)
	{
		shining = false;
		transform.rotation = originalRotation;
		lineRenderer.SetPosition(0, transform.position);
		lineRenderer.SetPosition(1, transform.position);
	}
	
	public virtual void TakeItem()
	{
		if (!shining && canShine)
			shining = true;
	}
}
