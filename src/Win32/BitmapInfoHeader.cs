/*
 * Wraps a 40-byte buffer laid out as the Windows BITMAPINFOHEADER structure, with one property per
 * structure field that reads or writes its bytes at a fixed offset through BitConverter, in the
 * machine's byte order. Data hands out the buffer itself so the header can be passed on as raw
 * bytes.
 */
using System;

namespace FenveVo.Win32
{
    public class BitmapInfoHeader
    {
       private byte[] data;

       public BitmapInfoHeader()
       {
          // Every field starts at zero, Size included; nothing here sets it to 40.
          data=new byte[40];
       }

       public int Size
       {
          get{return BitConverter.ToInt32(data, 0);}
          set{BitConverter.GetBytes(value).CopyTo(data, 0);}
       }

       public int Width
       {
          get{return BitConverter.ToInt32(data, 4);}
          set{BitConverter.GetBytes(value).CopyTo(data, 4);}
       }

       public int Height
       {
          get{return BitConverter.ToInt32(data, 8);}
          set{BitConverter.GetBytes(value).CopyTo(data, 8);}
       }

       /// <summary>
       /// Planes and BitCount are the only two-byte fields, at offsets 12 and 14; all the others
       /// take four bytes.
       /// </summary>
       public short Planes
       {
          get{return BitConverter.ToInt16(data, 12);}
          set{BitConverter.GetBytes(value).CopyTo(data, 12);}
       }

       public short BitCount
       {
          get{return BitConverter.ToInt16(data, 14);}
          set{BitConverter.GetBytes(value).CopyTo(data, 14);}
       }

       public int Compression
       {
          get{return BitConverter.ToInt32(data, 16);}
          set{BitConverter.GetBytes(value).CopyTo(data, 16);}
       }

       public int SizeImage
       {
          get{return BitConverter.ToInt32(data, 20);}
          set{BitConverter.GetBytes(value).CopyTo(data, 20);}
       }

       public int XPelsPerMeter
       {
          get{return BitConverter.ToInt32(data, 24);}
          set{BitConverter.GetBytes(value).CopyTo(data, 24);}
       }

       public int YPelsPerMeter
       {
          get{return BitConverter.ToInt32(data, 28);}
          set{BitConverter.GetBytes(value).CopyTo(data, 28);}
       }

       public int ClrUsed
       {
          get{return BitConverter.ToInt32(data, 32);}
          set{BitConverter.GetBytes(value).CopyTo(data, 32);}
       }

       public int ClrImportant
       {
          get{return BitConverter.ToInt32(data, 36);}
          set{BitConverter.GetBytes(value).CopyTo(data, 36);}
       }

       public byte[] Data
       {
          // Returns the live array, so later property sets show up in it and writes to it change
          // what the properties read.
          get {return data;}
       }

    }
}
