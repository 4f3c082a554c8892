/*
 * Serializable concrete reorderable list of BallDetails entries, usable as a Unity field.
 */
using System;
using UnityEngine;

[Serializable]
public class BallDetailsReorderable : GarnoNo.ReorderableList<BallDetails>
{

}
