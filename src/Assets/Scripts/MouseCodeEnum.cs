/*
 * Mouse inputs: none, scroll wheel, X and Y.
 */
using UnityEngine;

public enum MouseCodeEnum
{
	None,
	ScrollWheel,
	X,
	Y
}
