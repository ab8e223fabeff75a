/*
 * Declares callback signatures only, with no logic. Setters whose names start with UPdate push a
 * value into a control, and getters whose names start with GEt return a control's current index or
 * text. Most combo boxes appear twice, once as an index setter and once as a matching getter of
 * the same name.
 */
namespace UsbApp
{
    //FormMain 界面更新委托
    public delegate void UPdateGridPaperParaDelegate(byte[] data);
    public delegate void UPdateGridPaperStrDelegate(int row, string str);
    public delegate void UPdateNetStateDelegate(string str);
    /// <summary>
    /// The PLU grid and sale-record grid setters share one shape: a string array, a column, a row
    /// and an operation type.
    /// </summary>
    public delegate void UPdateGridPluDelegate(string[] str, int col, int row, int o_type);
    public delegate void UPdateGridLabDelegate(string str, int row);
    public delegate void UPdateGridSaleRecordDelegate(string[] str, int col, int row, int o_type);
    public delegate void UPdateGridKeyDelegate(int[] key, int len);
    public delegate void UPdatelblDispAddrDelegate(string str);
    public delegate void UPdateTextWipeRangeDelegate(string str);
    public delegate void UPdateTextModifyAddrDelegate(string str);
    /// <summary>
    /// Ten combo index setters start here, and each takes a plain int index.
    /// </summary>
    public delegate void UPdateCboCodeSetIndexDelegate(int index);
    public delegate void UPdateCboLockPriceIndexDelegate(int index);
    public delegate void UPdateCboSetFenIndexDelegate(int index);
    public delegate void UPdateCboSetLiIndexDelegate(int index);
    public delegate void UPdateCboPrintClrIndexDelegate(int index);
    public delegate void UPdateCboWeightUnitIndexDelegate(int index);
    public delegate void UPdateCboPriceUnitIndexDelegate(int index);
    public delegate void UPdateCboWipeZeroIndexDelegate(int index);
    public delegate void UPdateCboMbDriveIndexDelegate(int index);
    public delegate void UPdateCboDoubleKeyPrintIndexDelegate(int index);
    /// <summary>
    /// The ten getters below mirror the ten index setters above name for name, returning the int
    /// each setter takes.
    /// </summary>
    public delegate int GEtCboCodeSetIndexDelegate();
    public delegate int GEtCboLockPriceIndexDelegate();
    public delegate int GEtCboSetFenIndexDelegate();
    public delegate int GEtCboSetLiIndexDelegate();
    public delegate int GEtCboPrintClrIndexDelegate();
    public delegate int GEtCboWeightUnitIndexDelegate();
    public delegate int GEtCboPriceUnitIndexDelegate();
    public delegate int GEtCboWipeZeroIndexDelegate();
    public delegate int GEtCboMbDriveIndexDelegate();
    public delegate int GEtCboDoubleKeyPrintIndexDelegate();
    /// <summary>
    /// These two text getters pair with the wipe-range and modify-address text setters.
    /// </summary>
    public delegate string GEtTextWipeRangeDelegate();
    public delegate string GEtTextModifyAddrDelegate();
}
