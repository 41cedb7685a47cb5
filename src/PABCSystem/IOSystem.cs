/*
 * Declares a console-style input and output contract: peeking at and reading single symbols, typed
 * Read overloads that fill a variable passed by reference, reading whole lines and lexemes, and
 * writing objects, pointers and line breaks.
 */
using System;
using System.Numerics;

namespace PABCSystem
{
  public interface IOSystem
  {
    Int32 Peek();
    Char read_symbol();
    void Read(ref Int32 x);
    void Read(ref Double x);
    void Read(ref Char x);
    void Read(ref String x);
    void Read(ref Byte x);
    void Read(ref SByte x);
    void Read(ref Int16 x);
    void Read(ref UInt16 x);
    void Read(ref UInt32 x);
    void Read(ref Int64 x);
    void Read(ref UInt64 x);
    void Read(ref Single x);
    void Read(ref Boolean x);
    void Read(ref BigInteger x);
    void readln();
    String ReadLine();
    String ReadLexem();
    void write(Object obj);
    unsafe void write(void* p);
    void writeln();
  }
}
