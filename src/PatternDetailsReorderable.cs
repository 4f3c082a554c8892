/*
 * Serializable concrete reorderable list of PatternDetails entries, usable as a Unity field.
 */
using System;
using UnityEngine;
using GarnoNo;

[Serializable]
public class PatternDetailsReorderable : ReorderableList<PatternDetails>
{

}
