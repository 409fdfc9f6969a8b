/*
 * Registers itself in DayReward.disableClickList and switches its BoxCollider2D on at once, or off
 * after a 0.5 s delay.
 */
using UnityEngine;

public class DisableClickOnDayReward : MonoBehaviour {

    private BoxCollider2D boxCollider;

	void Start () {
        Zalmera.DayReward.disableClickList.Add(this);
        boxCollider = GetComponent<BoxCollider2D>();
	}
	
    public void EnableClick()
    {
        boxCollider.enabled = true;
    }

    public void DisableClick()
    {
        Invoke("Disable", .5f);
    }

    private void Disable()
    {
        boxCollider.enabled = false;
    }
}
