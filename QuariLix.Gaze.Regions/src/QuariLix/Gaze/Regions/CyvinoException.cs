/*
 * Exception the region code throws, optionally carrying an inner exception as its cause.
 */
using System;

namespace QuariLix.Gaze.Regions
{
  public class CyvinoException : Exception
  {
    public CyvinoException(string message)
      : base(message)
    {
    }
    public CyvinoException(string message, Exception innerExteption)
      : base(message, innerExteption)
    {
    }
  }
}
