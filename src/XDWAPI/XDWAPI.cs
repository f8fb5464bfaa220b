/*
 * Declares P/Invoke bindings to xdwapi.dll, along with the integer codes and structs those
 * functions take. Callers fill a struct, set its nSize field to the struct's own size, and pass
 * its address through an unsafe pointer. Text results come back in a StringBuilder whose capacity
 * is passed as the buffer size. Form1 treats any return value of zero or below as failure. Because
 * no CharSet is given, string arguments use the default ANSI marshalling.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace XDWAPI
{
    public class XDWAPI
    {
        /// <summary>
        /// Index values for the nIndex argument of XDW_GetInformation. Form1 uses only
        /// XDW_GI_USERFOLDERPATH (6), to set the open dialog's starting folder.
        /// </summary>
        public const int XDW_GI_VERSION = 1;
        public const int XDW_GI_INSTALLPATH = 2;
        public const int XDW_GI_BINPATH = 3;
        public const int XDW_GI_PLUGINPATH = 4;
        public const int XDW_GI_FOLDERROOTPATH = 5;
        public const int XDW_GI_USERFOLDERPATH = 6;
        public const int XDW_GI_SYSTEMFOLDERPATH = 7;
        public const int XDW_GI_RECEIVEFOLDERPATH = 8;
        public const int XDW_GI_SENDFOLDERPATH = 9;
        public const int XDW_GI_DWINPUTPATH = 10;
        public const int XDW_GI_DWDESKPATH = 11;
        public const int XDW_GI_DWVIEWERPATH = 12;
        public const int XDW_GI_DWVLTPATH = 13;

        /// <summary>
        /// Values for XDW_OPEN_MODE.nOption. Form1 opens the searched file with 0, and opens the
        /// new binder with 1 so it can be written and saved.
        /// </summary>
        public const int XDW_OPEN_READONLY = 0;
        public const int XDW_OPEN_UPDATE = 1;

        public const int XDW_DT_DOCUMENT = 0;
        public const int XDW_DT_BINDER = 1;

        /// <summary>
        /// Colour and size codes for XDW_BINDER_INITIAL_DATA. Form1 creates its result binder with
        /// colour 0 and XDW_SIZE_FREE.
        /// </summary>
        public const int XDW_BINDER_COLOR_0 = 0;
        public const int XDW_BINDER_COLOR_1 = 1;
        public const int XDW_BINDER_COLOR_2 = 2;
        public const int XDW_BINDER_COLOR_3 = 3;
        public const int XDW_BINDER_COLOR_4 = 4;
        public const int XDW_BINDER_COLOR_5 = 5;

        public const int XDW_SIZE_FREE = 0;
        public const int XDW_SIZE_A3_PORTRAIT = 1;
        public const int XDW_SIZE_A3_LANDSCAPE = 2;
        public const int XDW_SIZE_A4_PORTRAIT = 3;
        public const int XDW_SIZE_A4_LANDSCAPE = 4;
        public const int XDW_SIZE_A5_PORTRAIT = 5;
        public const int XDW_SIZE_A5_LANDSCAPE = 6;
        public const int XDW_SIZE_B4_PORTRAIT = 7;
        public const int XDW_SIZE_B4_LANDSCAPE = 8;
        public const int XDW_SIZE_B5_PORTRAIT = 9;
        public const int XDW_SIZE_B5_LANDSCAPE = 10;

        /// <summary>
        /// Writes at most nSize characters into lpszOutput, so the caller allocates the
        /// StringBuilder first and passes its Capacity.
        /// </summary>
        [DllImport("xdwapi.dll", EntryPoint = "XDW_GetInformation")]
        public static extern unsafe int XDW_GetInformation(int nIndex, StringBuilder lpszOutput, int nSize, void* reserved);

        /// <summary>
        /// Returns the opened handle through pHandle. pMode must point at an XDW_OPEN_MODE whose
        /// nSize is already set.
        /// </summary>
        [DllImport("xdwapi.dll", EntryPoint = "XDW_OpenDocumentHandle")]
        public static extern unsafe int XDW_OpenDocumentHandle(string lpszFilePath, int* pHandle, XDW_OPEN_MODE* pMode);

        [DllImport("xdwapi.dll", EntryPoint = "XDW_GetDocumentInformation")]
        public static extern unsafe int XDW_GetDocumentInformation(int handle, XDW_DOCUMENT_INFO* pDocumentInfo);

        /// <summary>
        /// Form1 calls this twice per page. The first call passes a null buffer and size 0 and gets
        /// back the needed size, and the second passes a buffer of that capacity.
        /// </summary>
        [DllImport("xdwapi.dll", EntryPoint = "XDW_GetPageTextToMemory")]
        public static extern unsafe int XDW_GetPageTextToMemory(int handle, int nPage, StringBuilder lpszValue, int nDataSize, void* reserved);

        [DllImport("xdwapi.dll", EntryPoint = "XDW_CloseDocumentHandle")]
        public static extern unsafe int XDW_CloseDocumentHandle(int handle, void* reserved);

        [DllImport("xdwapi.dll", EntryPoint = "XDW_CreateBinder")]
        public static extern unsafe int XDW_CreateBinder(string lpszOutputPath, XDW_BINDER_INITIAL_DATA* pInitialData, void* reserved);

        [DllImport("xdwapi.dll", EntryPoint = "XDW_SaveDocument")]
        public static extern unsafe int XDW_SaveDocument(int handle, void* reserved);

        [DllImport("xdwapi.dll", EntryPoint = "XDW_GetPage")]
        public static extern unsafe int XDW_GetPage(int handle, int nPage, string lpszOutputPath, void* reserved);

        [DllImport("xdwapi.dll", EntryPoint = "XDW_InsertDocumentToBinder")]
        public static extern unsafe int XDW_InsertDocumentToBinder(int handle, int nPosition, string lpszInputPath, void* reserved);

        [DllImport("xdwapi.dll", EntryPoint = "XDW_SetDocumentNameInBinder")]
        public static extern unsafe int XDW_SetDocumentNameInBinder(int handle, int nPosition, string lpszDocName, void* reserved);

        /// <summary>
        /// The field order and int widths must match the native layout, because the struct is
        /// passed by address; C# structs default to sequential layout.
        /// </summary>
        public struct XDW_BINDER_INITIAL_DATA
        {
            public int nSize;
            public int nBinderColor;
            public int nBinderSize;
        }

        public struct XDW_DOCUMENT_INFO
        {
            public int nSize;
            public int nPages;
            public int nVersion;
            public int nOriginalData;
            public int nDocType;
            public int nPermission;
            public int nShowAnnotations;
            public int nDocuments;
            public int nBinderColor;
            public int nBinderSize;
        }

        public struct XDW_OPEN_MODE
        {
            public int nSize;
            public int nOption;
        }
    }
}
