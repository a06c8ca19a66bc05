/*
 * Base tip data; ProTipManager offers a text tip with no requirement from the start.
 */
using System;
using UnityEngine;

[Serializable]
public class ProTip
{
	public AProTipRequirement requirement;
	public bool showInNotifications = true;
}
