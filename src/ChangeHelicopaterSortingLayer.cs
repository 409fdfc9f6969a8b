/*
 * A component with two public methods, setToDefault and setToPick, whose bodies are empty.
 */
using UnityEngine;

namespace Zalmera {
	public class ChangeHelicopaterSortingLayer : MonoBehaviour {
	    public void setToDefault()
	    {
	    }

	    public void setToPick()
	    {
	    }
	}
}
