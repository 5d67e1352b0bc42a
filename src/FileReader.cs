/*
 * Reads little-endian integers, fixed-width strings, rectangles and vectors in sequence from a
 * TextAsset's bytes, with every read advancing one shared cursor. Open must be called first, and
 * it resets the cursor to the start.
 */
using UnityEngine;

[System.Serializable]
public class FileReader
{
    TextAsset file = null;
    int size = 0;
    int cur_p = 0;
	
    public virtual void Open(TextAsset f)
    {
        file = f;
        size = f.bytes.Length;
        cur_p = 0;
    }
	
    public virtual int ReadInt()
    {
        byte c1 = file.bytes[cur_p + 0];
        byte c2 = file.bytes[cur_p + 1];
        byte c3 = file.bytes[cur_p + 2];
        byte c4 = file.bytes[cur_p + 3];
		
        // Puts the four bytes together least significant first, so the bytes 01 00 00 00 give 1.
        int ret = (c4 << 24) | (c3 << 16) | (c2 << 8) | c1;
		
        cur_p += 4;
		
        return (ret);
    }
	
    public virtual string ReadStrSize(int size)
    {
        int i;
        char[] c1 = {' '};

        string str = string.Empty;
        int len = 0;

        for (i = cur_p; i < cur_p + size; i++) 
        {
            if (file.bytes[i] == 0) 
            {
                break;
            }

            c1[0] = (char)file.bytes[i];
            str = str.Insert(len, new string(c1));
            len++;
        }

        // Moves past the full field width even when a zero byte ends the string early.
        cur_p += size;

        return str;
    }

    public virtual Rect ReadRect()
    {
        Rect rc = new Rect();

        rc.x = ReadInt();
        rc.y = ReadInt();
        // The data stores right and bottom edges, so width and height are worked out from them.
        rc.width = ReadInt() - rc.x;
        rc.height = ReadInt() - rc.y;

        return rc;
    }

    public virtual Vector2 ReadVec2()
    {
        Vector2 v = new Vector2();

        v.x = ReadInt();
        v.y = ReadInt();

        return v;
    }
}
