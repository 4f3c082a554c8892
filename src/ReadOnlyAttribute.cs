/*
 * An empty PropertyAttribute used to tag fields, with no settings of its own.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute {
}
