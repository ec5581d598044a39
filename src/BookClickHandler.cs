/*
 * Declares a callback type that takes a book identifier string and returns nothing.
 */
using UnityEngine;
using Vexe.Runtime.Types;

public delegate void BookClickHandler2(string bookID);
