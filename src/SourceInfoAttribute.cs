/*
 * An attribute that carries a count and a namespace name, both set through its constructor.
 */
using System;

public class SourceInfoAttribute: System.Attribute
{
  public String Namespace;
  public Int32 count;
  public SourceInfoAttribute( Int32 count, String namespaceName)
  {
    this.count = count;
    this.Namespace = namespaceName;
  }
}
