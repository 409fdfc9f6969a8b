/*
 * DisableBoxCollider turns off the collider of the child TruckContainer; EnableBoxCollider instead
 * calls CheckNumberOfChars on a child ContainerSlipToPosition.
 */
using UnityEngine;

namespace Zalmera
{
    public class TruckDoor : MonoBehaviour
    {
        public void DisableBoxCollider()
        {
            GetComponentInChildren<TruckContainer>().GetComponent<BoxCollider2D>().enabled = false;
        }

        public void EnableBoxCollider()
        {
            GetComponentInChildren<ContainerSlipToPosition>().CheckNumberOfChars();
        }
    }
}
