/*
 * Declares a callback type that takes a music identifier string and returns nothing.
 */
using UnityEngine;
using Vexe.Runtime.Types;

public delegate void MusicClickHandler(string musicID);
