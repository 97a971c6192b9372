/*
 * Four directions in clockwise order from Up, which is the default value.
 */
using UnityEngine;

public enum PercolationDirection
{
  Up,
  Right,
  Down,
  Left,
}
