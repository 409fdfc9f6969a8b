/*
 * Blinks an arrow by swapping its SpriteRenderer between two sprites every FlickerTime seconds,
 * starting each time the object is enabled.
 */
using UnityEngine;
using System.Collections;
using Zalmera;


public class Arrow : MonoBehaviour {
    SpriteRenderer ren;
    public Sprite Sprite1, Sprite2;
    public float FlickerTime = 0.6f;

    IEnumerator BeginFlicker()
    {
        while(true)
        {
            yield return new WaitForSeconds(FlickerTime);
            // Any sprite other than Sprite1, including none, is replaced by Sprite1.
            if(ren.sprite == Sprite1)
            {
                ren.sprite = Sprite2;
            }
            else
            {
                ren.sprite = Sprite1;
            }
        }
    }
	// Use this for initialization
	void OnEnable () {
        ren = this.gameObject.GetComponent<SpriteRenderer>();
        StartCoroutine(BeginFlicker());
	}
}
