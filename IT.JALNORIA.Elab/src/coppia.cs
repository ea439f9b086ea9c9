/*
 * Value type pairing two strings, nomepfa and nomepfb, with no behaviour.
 */
using System;

namespace IT.JALNORIA.Elab
{
    public struct coppia
    {
        public String nomepfa;
        public String nomepfb;
    }
}
