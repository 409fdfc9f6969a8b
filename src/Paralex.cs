/*
 * Shifts each layer sideways by its index times a smoothed device tilt, giving a parallax effect.
 */
using UnityEngine;

public class Paralex : MonoBehaviour {
    public GameObject[] layers;

    private float GyroX;
    private float GyroY;

    private float distance = 2f;
    private float speed = 16f;
    
    void Update()
    {
        // Tilt is clamped to ±0.1, so layer 2 aims at most 2*2*0.1 = 0.4 units off centre and
        // layer 0 never moves sideways.
        GyroX = Mathf.Lerp(GyroX, Mathf.Clamp(Input.acceleration.x, -0.1f, 0.1f), 8f * Time.deltaTime);

        for (int i = 0; i < layers.Length; i++)
        {
            var newPosition = new Vector3(i * distance * GyroX, layers[i].transform.localPosition.y, layers[i].transform.localPosition.z);
            layers[i].transform.localPosition = Vector3.Lerp(layers[i].transform.localPosition, newPosition, speed * Time.deltaTime);
        }
    }
    
}
