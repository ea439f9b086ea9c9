/*
 * Contract for a line: text output, a processing form, loading from split fields with a more-data
 * flag, appending data, and search or replace.
 */
using System;
using Beldetor.PGEO.Common;

namespace IT.JALNORIA.Libretto.DAT
{
    public interface IRigaLibretto : IRowIndex
    {
        string ToString();
        string RigaElaborazione();
        IRigaLibretto LoadRiga(string[] values,out bool needsMoreData);
        void AppendMoreData(string[] values, out bool needsMoreData);
        bool FindString(string value);
        bool FindAndReplace(String searchValue, String newValue);
        bool IsRigaProspetto { get; }
    }
}
