using UnityEngine;

namespace Zalmera
{
    public class RecalculateBoundsAfterRemove : MonoBehaviour
    {
        private Container con;
        private PickController currentChar;

        private void Start()
        {
            con = GetComponent<Container>();

            con.OnRemovedObject += HandleRemoveddObject;
            con.OnDiscardObject += HandleRemoveddObject;
        }

        void HandleRemoveddObject(PickController pc)
        {
            currentChar = pc;

            Invoke("Recalc", 0.1f);

        }

        void Recalc()
        {
            currentChar.RecalculateBounds();
            currentChar = null;
        }

    }
}
