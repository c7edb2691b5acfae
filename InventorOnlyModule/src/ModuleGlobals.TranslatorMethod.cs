/*
 * Static entry points that take a translator pointer and answer capability or file queries, or
 * pass a part definition on. None of them reads the translator argument.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using ATL;

internal partial class ModuleGlobals
{
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSupported(CInventorTranslatorMethod* translator)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool FileExists(CInventorTranslatorMethod* translator, ElementPointer* strFilePath)
    {
        bool bRet = false;
        System.IO.FileInfo FileInfoData = null;
        // Any exception raised while building the path or querying the file is swallowed, so a
        // failure reports false instead of throwing.
        try
        {
            string strPath = new string(GetStringBuffer((FrameZone*)strFilePath));
            // An empty path skips the file lookup and leaves the result false.
            if (string.Empty != strPath)
            {
                FileInfoData = new System.IO.FileInfo(strPath);
                bRet = FileInfoData.Exists;
            }
        }
        catch (System.Exception)
        {
        }
        return bRet;
    }

    internal static unsafe void ProcessPartDefinition(CInventorTranslatorMethod* translator, Inventor.PartComponentDefinition* pPartComponentDefinition)
    {
        ApplyPartAppearance(pPartComponentDefinition);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasActiveDocument(CInventorTranslatorMethod* translator)
    {
        // The answer comes entirely from IsBelSet.
        return IsBelSet();
    }
}
