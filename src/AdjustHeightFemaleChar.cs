/*
 * Lowers a character by 0.18 units in local space when the sibling Container receives it and its
 * CharController type is MOM; any other received object keeps its position.
 */
using UnityEngine;

namespace Zalmera
{
    public class AdjustHeightFemaleChar : MonoBehaviour
    {

        private Container con;

        void Start()
        {
            con = GetComponent<Container>();
            con.OnReceivedObject += HandleReceivedObject;
        }

        void HandleReceivedObject(PickController pc)
        {
            if (pc.GetComponent<CharController>() != null && (pc.GetComponent<CharController>().CharType == CharController.CharacterType.MOM))
            {
                pc.transform.localPosition -= new Vector3(0f, 0.18f, 0f);
            }
        }
    }
}
