/*
 * Defines top, middle and bottom link positions and whether a symbol set is normal or scatter.
 */
using UnityEngine;

public enum LinkPosition { Top, Mid, Bottom };
public enum SetsType { normal, scatter };
