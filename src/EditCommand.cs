/*
 * Pairs an edit action with its inverse so EditManager can undo it.
 */
using System;
using UnityEditor;
using UnityEngine;

public class EditCommand
{
    public Action Do;
    public Action Undo;
}
