using UnityEngine;

public class Parallax : MonoBehaviour {

	public Transform[] backgrounds; // Array
	private float[] parallaxScales; // Multiplica a distância na qual vai mover
	public float smoothing; // Faz mover mais suave

	private Transform cam;
	private Vector3 previousCamPos; // posição da câmera em relação ao último frame


	void Start () {
		// Setar referencia para a câmera
		cam = Camera.main.transform;
		previousCamPos = cam.position;

		parallaxScales = new float[backgrounds.Length];

		for (int i = 0; i < backgrounds.Length; i++) {
			// The scale is the negated z. At z = 10 the scale is −10, so a camera step of 0.5 to
			// the right gives a target shift of +5, while z = 0 never moves.
			parallaxScales [i] = backgrounds [i].position.z * -1;
		}
	}


	void LateUpdate () {
		for (int i = 0; i < backgrounds.Length; i++) {
			float parallax = (previousCamPos.x - cam.position.x) * parallaxScales [i];
			float backgroundTargetPosX = backgrounds [i].position.x + parallax;

			Vector3 backgroundTargetPos = new Vector3 (backgroundTargetPosX, backgrounds [i].position.y, backgrounds [i].position.z);

			// The target is rebuilt from the current position each frame, so only the fraction
			// smoothing × deltaTime of each shift is applied.
			backgrounds [i].position = Vector3.Lerp (backgrounds [i].position, backgroundTargetPos, smoothing * Time.deltaTime);
		}

		previousCamPos = cam.position;
	}
}
