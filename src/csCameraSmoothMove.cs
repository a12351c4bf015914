using UnityEngine;

/// <summary>
/// Follows Target from behind at Distance and height above it, easing yaw and height each frame.
/// </summary>
public class csCameraSmoothMove : MonoBehaviour {

    public GameObject Target;
    public string Tag;
	
	public float Distance = 10.0f;	// Distancia
	public float height = 5.0f; // Altura desejada
	 	 
	public float heightDamping = 2.0f;	// Velocidade de suavidade vertical
	public float rotationDamping = 3.0f;	// Velocidade de suavidade de rotação
		
	/// <summary>
	/// LateUpdate runs after the target has moved this frame, so the camera does not lag a frame.
	/// </summary>
	void LateUpdate () 
	{
        // A destroyed target reads as null, so the search by Tag repeats every frame until one
        // exists.
        if (!Target) // Procura um jogador com uma tag que vai ser perseguido
        {
            GameObject newTarget = GameObject.FindGameObjectWithTag(Tag);
            if (newTarget)
            {
                Target = newTarget;
            }
            else
            {
                return;
            }
        }

        // Rotação atual
		float wantedRotationAngle = Target.transform.eulerAngles.y;
		
        // Altura atual
		float wantedHeight = Target.transform.position.y + height;
		
        float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Executa o damp
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Converte Angulo em um rotação
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
        // Configura a posição da camera
		transform.position = Target.transform.position;
		// Only the eased yaw places the camera; height is replaced on the next step.
		transform.position -= currentRotation * Vector3.forward * Distance;
		
        // Configura a altura
	    transform.position = new Vector3 (transform.position.x, currentHeight, transform.position.z);
		
        // Direciona a camera
		transform.LookAt (Target.transform);
	}
}
