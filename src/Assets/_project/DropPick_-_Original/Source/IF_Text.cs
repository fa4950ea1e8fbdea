/*
 * Lays out a string as one quad per glyph from the Asian, big or small glyph set, line by line and
 * word by word. The text is aligned to a 3x3 anchor and scaled by 2^scale. SetText rebuilds the
 * mesh and caches the block size, which GetSize returns and HintBack reads. Init first swaps in
 * the localized string for textID when that id is valid.
 */
using UnityEngine;

public class IF_Text : IF_ElementVisible {

  public string text = string.Empty;
  public TEXT_ID textID = TEXT_ID.NO;
  public bool isBig = false;
  public int scale = 1;
  public IF_ANCHOR align;
  private int _depth;
  /// <summary>
  /// Added after every non-diacritic glyph; the gap between words is 3 plus this value.
  /// </summary>
  private static float EXTRA_SPACE_BETWEEN_SYMBOLS = 1;
  public bool whiteAsia = false;

  public override void Init (Vector2 position, Vector2 size, int depth) {
    
    // Takes the current language's string. A textID outside 0 to ALL-1 keeps the existing text
    // field.
    if ((int) textID > -1 && (int) textID < (int) TEXT_ID.ALL) text = LocalizedTexts.values[(int) textID].values[(int)Localization_APvDZ.language];

    base.Init (position, size, depth);
    // Snaps the centre down to a 1/50 grid, so 0.237 becomes 0.22.
    _center.x = Mathf.Floor (50*_center.x)/50;
    _center.y = Mathf.Floor (50*_center.y)/50;

    _depth = depth;

    SetText (text);
  }

  private Vector2 _size = Vector2.zero;

  public Vector2 GetSize () {
    return _size;
  }

  public Vector2 SetText (string text) {
    this.text = text;
    // scale 1 gives 2 and scale 2 gives 4. Asian text multiplies this by 2.48 for big text or 1.77
    // otherwise, and big text at scale 2 then divides by 1.5.
    float myscale = Mathf.Pow (2, scale);

    if (InterfaceAPvDZ.isAsia) {
      myscale *= isBig ? 2.48f : 1.77f;
      if (scale == 2 && isBig) myscale /= 1.5f;
      // In Asian mode these lines overwrite color on every call.
      if (isBig) color = Color.black;
      if (whiteAsia) color = Color.white;
    }

    text = InterfaceAPvDZ.isAsia ? IF_Char_asia.Replace (text) : (isBig ? IF_Char_big.Replace (text) : IF_Char_small.Replace (text));

    string[] lines = text.Split (new char[] {'\n'});
    string[][] words = new string[lines.Length][];
    
    int count = 0;
    for (int i = 0; i < lines.Length; i++) {
      words[i] = lines[i].Split (new char[] {' '});
      for (int j = 0; j < words[i].Length; j++) 
        count+= words[i][j].Length;
    }

    // Spaces and newlines get no quad, so count covers only the remaining characters.
    CreateMesh (count*4, count*6);

    int index = 0;

    float space;
    space = lines.Length*(InterfaceAPvDZ.isAsia ? IF_Char_asia.LINE_HEIGHT : isBig ? IF_Char_big.LINE_HEIGHT : IF_Char_small.LINE_HEIGHT);

    int alignIndex = ((int) align);

    // align / 3 picks the vertical anchor row and align % 3 picks the horizontal column. Rows 0, 1
    // and 2 put top at 0, -space/2 and -space.
    float top = Mathf.Floor (-(alignIndex/3)*0.5f*space);

    float maxW = 0;

    for (int y = 0; y < lines.Length; y++) {

      IF_Char[][] symbols = new IF_Char[words[y].Length] [];

      // первым делом узнаем ширину строки
      float stringL = 0;
      for (int i = 0; i < words[y].Length; i++) {
        string word = words[y][i];
        IF_Char[] symbolsString = new IF_Char [word.Length];
        symbols [i] = symbolsString;
        for (int j = 0; j < word.Length; j++) {
          symbols[i][j] = InterfaceAPvDZ.isAsia ? IF_Char_asia.GetItem (word[j]) : (isBig ? IF_Char_big.GetItem (word[j]) : IF_Char_small.GetItem (word[j]));
          if (!symbols[i][j].isDiacritic) stringL += symbols[i][j].xAdvance + EXTRA_SPACE_BETWEEN_SYMBOLS;
        }
      }
      // For a line "ab cd" where every glyph advances 5, the width is 4*(5+1) + 1*(3+1) - 1 = 27.
      stringL += (words[y].Length-1)*(3 + EXTRA_SPACE_BETWEEN_SYMBOLS) - EXTRA_SPACE_BETWEEN_SYMBOLS;

      // maxW records the widest line before the Asian padding is added below.
      if (stringL > maxW) maxW = stringL;
      
      float left;
      if (InterfaceAPvDZ.isAsia) {
        stringL += 2;
        left = -(alignIndex%3)*0.5f*stringL + 1;
      }
      else
        left = Mathf.Floor (-(alignIndex%3)*0.5f*stringL);
      
      // далее расставляем каждый символ

      for (int i = 0; i < words[y].Length; i++) {
        
        for (int j = 0; j < words[y][i].Length; j++) {
          
          IF_Char f = symbols[i][j];
          
          Rect glyphRect;
          // Each quad is padded by half a unit per side, or 0.3 on standalone, to match the padded
          // texture region below.
          if (!APvDZ_Platform.isStandAlone) {
            glyphRect = new Rect (
            _center.x + (left + f.offset.x - 0.5f)*IF_ElementSized.MAGIC_NUMBER*myscale, 
            _center.y + (-f.textureRect.height - f.offset.y + top + (InterfaceAPvDZ.isAsia ? IF_Char_asia.LINE_OFFSET : isBig ? IF_Char_big.LINE_OFFSET : IF_Char_small.LINE_OFFSET) - 0.5f)*IF_ElementSized.MAGIC_NUMBER*myscale, 
            (f.textureRect.width + 1)*IF_ElementSized.MAGIC_NUMBER*myscale, 
            (f.textureRect.height + 1)*IF_ElementSized.MAGIC_NUMBER*myscale);
          } else {
            glyphRect = new Rect (
            _center.x + (left + f.offset.x - 0.3f)*IF_ElementSized.MAGIC_NUMBER*myscale, 
            _center.y + (-f.textureRect.height - f.offset.y + top + (InterfaceAPvDZ.isAsia ? IF_Char_asia.LINE_OFFSET : isBig ? IF_Char_big.LINE_OFFSET : IF_Char_small.LINE_OFFSET) - 0.3f)*IF_ElementSized.MAGIC_NUMBER*myscale, 
            (f.textureRect.width + 0.6f)*IF_ElementSized.MAGIC_NUMBER*myscale, 
            (f.textureRect.height + 0.6f)*IF_ElementSized.MAGIC_NUMBER*myscale);        
          }

          // A diacritic does not advance the cursor. It is moved back over the previous character,
          // centred on that character's width and shifted by its height. Because it reads j - 1,
          // it must not begin a word.
          if (f.isDiacritic) {
            IF_Char previous = InterfaceAPvDZ.isAsia ? IF_Char_asia.GetItem (words[y][i][j-1]) : (isBig ? IF_Char_big.GetItem (words[y][i][j-1]) : IF_Char_small.GetItem (words[y][i][j-1]));
            glyphRect.x-= (previous.xAdvance + EXTRA_SPACE_BETWEEN_SYMBOLS - (previous.textureRect.width - f.textureRect.width)*0.5f)*IF_ElementSized.MAGIC_NUMBER*myscale;
            glyphRect.y-=(previous.textureRect.height)*IF_ElementSized.MAGIC_NUMBER*myscale;
          }
          
          Rect uvRect;
          if (!APvDZ_Platform.isStandAlone) {
            // Glyph texture coordinates are multiplied by 8. For standalone non-Asian text they
            // are first scaled by 0.75.
            uvRect = new Rect ((f.textureRect.x - 0.5f)*8, (f.textureRect.y - 0.5f)*8, (f.textureRect.width + 1)*8, (f.textureRect.height + 1)*8);
          }
          else if (InterfaceAPvDZ.isAsia) {
            uvRect = new Rect ((f.textureRect.x - 0.4f)*8, (f.textureRect.y - 0.4f)*8, (f.textureRect.width + 0.8f)*8, (f.textureRect.height + 0.8f)*8);            
          }
          else {
            uvRect = new Rect ((f.textureRect.x*0.75f - 0.3f)*8, (f.textureRect.y*0.75f - 0.3f)*8, (f.textureRect.width*0.75f + 0.6f)*8, (f.textureRect.height*0.75f + 0.6f)*8);            
          } 
          
          Set1x1MeshPart (uvRect, color, (_depth - offset)*0.1f, glyphRect, index*4, index*6);
          
          if (!f.isDiacritic) left+= f.xAdvance + EXTRA_SPACE_BETWEEN_SYMBOLS;
          
          index ++;
          
        }
        left+= 3 + EXTRA_SPACE_BETWEEN_SYMBOLS;
      }
      
      // Each line moves down by LINE_HEIGHT from the aligned top.
      top+= (InterfaceAPvDZ.isAsia ? IF_Char_asia.LINE_HEIGHT : isBig ? IF_Char_big.LINE_HEIGHT : IF_Char_small.LINE_HEIGHT);
      
    }
    
    AssignMesh ();
    
    // The size in layout units: widest line by total line height, times the scale and
    // MAGIC_NUMBER.
    _size = new Vector2 (maxW, space)*myscale*IF_ElementSized.MAGIC_NUMBER;
    
    return _size;
  }
}
