/*
 * Plain IF_ElementSized with no members of its own.
 */
using UnityEngine;

public class IF_Container : IF_ElementSized
{
}
