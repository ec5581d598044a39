/*
 * Declares a callback type that takes a string identifier and returns nothing.
 */
using UnityEngine;
using Vexe.Runtime.Types;

public delegate void ButtonClickHandler(string bookID);
