/*
 * Declares a callback type that takes an integer library identifier and returns nothing.
 */
using UnityEngine;
using Vexe.Runtime.Types;

public delegate void LibraryItemClickHandler(int libraryID);
