/*
 * Defines one named index, 23, for the barcode font item.
 */
namespace UsbApp
{
    //标签项目索引
    public enum ID
    {
        CodeBar_Font_index = 23
    }
}
