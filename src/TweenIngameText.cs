/*
 * Only holds one static Transform for other code to share.
 */
using UnityEngine;

public class TweenIngameText : MonoBehaviour 
{
	public static Transform textTrans;
}
