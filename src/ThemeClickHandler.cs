using UnityEngine;
using Vexe.Runtime.Types;

/// <summary>
/// Every subscriber receives the same integer theme ID.
/// </summary>
public delegate void ThemeClickHandler( int themeID);
