/*
 * Recalculates the pick bounds each time the FoodElement reports being consumed, so the pickable
 * area is refreshed after every bite of the chocolate.
 */
using UnityEngine;
using Zalmera;
namespace Zalmera
{
    public class Chocolatte : MonoBehaviour
    {
        private PickController pc;
        private FoodElement fe;

        // Use this for initialization
        void Start()
        {
            pc = GetComponent<PickController>();
            fe = GetComponent<FoodElement>();
            fe.OnConsumed += HandleOnConsumed;
        }

        void HandleOnConsumed()
        {
            pc.RecalculateBounds();
        }
    }
}
