/*
 * At start, sets this object's camera orthographic size and aspect from BaseView.
 */
using UnityEngine;

public class CameraScaler : MonoBehaviour
{
	private void Start ()
	{
        camera.orthographicSize = BaseView.OrthographicSize;
        camera.aspect = BaseView.CameraWidth/BaseView.CameraHeight;
	}
}
