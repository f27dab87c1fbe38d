/*
 * Makes the UI root a SingletonDontDestroy with no members of its own.
 */
using UnityEngine;

public class UIMyRoot : SingletonDontDestroy<UIMyRoot>
{
	
}
