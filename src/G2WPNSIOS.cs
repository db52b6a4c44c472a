/*
 * A MonoBehaviour holding only an unassigned static field of its own type.
 */
using UnityEngine;

public class G2WPNSIOS : MonoBehaviour
{
	static G2WPNSIOS instance;
}
