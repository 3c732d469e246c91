/*
 * Each LateUpdate eases the main camera toward the public point and look target with SmoothDamp
 * and adds a decaying bounce offset. It also eases this component's camera field of view toward
 * fieldOfView. Other scripts steer the camera by setting those fields.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class CameraOperator : MonoBehaviour
{
	private const float MAX_MAGNITUDE = 10000.0f;

	public Vector3 look;
	private Vector3 lookCurrent = Vector3.forward;

	public Vector3 point;
	public Vector3 bounce;
	private Transform trans;

	private Vector3	lookVelocity = Vector3.zero;
	private Vector3 velocity = Vector3.zero;
	private Vector3 bounceVelocity = Vector3.zero;

	private float fieldOfViewSpeed = 0;
	public float fieldOfView;

	public float smoothTime = 1;

	private Camera _camera;

	void Start ()
	{
		useGUILayout = false;

		_camera = Camera.main;
		trans = Camera.mainCamera.transform;
	}

	public bool render
	{
		get
		{
			return _camera.enabled;
		}
		set
		{
			if (_camera)
			{
				_camera.enabled = value;
			}
		}
	}

	void LateUpdate ()
	{
		// sqrMagnitude is compared, so a target more than 100 units away is jumped to instead of
		// smoothed toward.
		if ((trans.position - point).sqrMagnitude > MAX_MAGNITUDE)
		{
			trans.position = point;
		}

		// Moves the camera by bounce·3·Δt this frame; bounce itself then damps to zero with a 0.2
		// s smooth time below.
		trans.position = Vector3.Lerp (trans.position, trans.position + bounce, 3 * Time.deltaTime);

		lookCurrent = Vector3.SmoothDamp (lookCurrent, look, ref lookVelocity, smoothTime);
		trans.position = Vector3.SmoothDamp (trans.position, point, ref velocity, smoothTime);

		// Rotation uses the freshly smoothed position and look point, so both must be updated
		// before this line.
		trans.rotation = Quaternion.LookRotation (lookCurrent - trans.position);
		
		bounce = Vector3.SmoothDamp (bounce, Vector3.zero,  ref bounceVelocity, 0.2f);

		camera.fieldOfView = Mathf.SmoothDamp (camera.fieldOfView, fieldOfView, 
											   ref fieldOfViewSpeed, 1f);
	}
}
