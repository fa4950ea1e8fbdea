using UnityEngine;

public class IF_Text : IF_ElementVisible {

  public string text = string.Empty;
  public TEXT_ID textID = TEXT_ID.NO;
  public bool isBig = false;
  public int scale = 1;
  public IF_ANCHOR align;
  private int _depth;
  private static float EXTRA_SPACE_BETWEEN_SYMBOLS = 1;
  public bool whiteAsia = false;

  public override void Init (Vector2 position, Vector2 size, int depth) {
    
    if ((int) textID > -1 && (int) textID < 76) text = LocalizedTexts.values[(int) textID].values[(int)Localization_APvDZ.language];

    base.Init (position, size, depth);
    _center.x = Mathf.Floor (50*_center.x)/50;
    _center.y = Mathf.Floor (50*_center.y)/50;

    _depth = depth;

    SetText (text);
  }

  private Vector2 _size_ = Vector2.zero;

  public Vector2 GetSize () {
    return _size_;
  }

  public Vector2 SetText (string text) {
    this.text = text;
    float myscale = Mathf.Pow (2, scale);

    if (InterfaceAPvDZ.isAsia) {
      myscale *= isBig ? 2.48f : 1.77f;
      if (scale == 2 && isBig) myscale /= 1.5f;
      if (isBig) color = Color.black;
      if (whiteAsia) color = Color.white;
    }

    text = InterfaceAPvDZ.isAsia ? IF_Char_asia.Replace (text) : (isBig ? IF_Char_big.Replace (text) : IF_Char_small.Replace (text));

    string[] array = text.Split (new char[] {'\n'});
    string[][] berryarray = new string[array.Length][];
    
    int count = 0;
    for (int i = 0; i < array.Length; i++) {
      berryarray[i] = array[i].Split (new char[] {' '});
      for (int j = 0; j < berryarray[i].Length; j++) 
        count+= berryarray[i][j].Length;
    }

    CreateMesh (count*4, count*6);

    int index = 0;

    float space;
    space = array.Length*(InterfaceAPvDZ.isAsia ? IF_Char_asia.LINE_HEIGHT : isBig ? IF_Char_big.LINE_HEIGHT : IF_Char_small.LINE_HEIGHT);

    int a = ((int) align);

    float top = Mathf.Floor (-(a/3)*0.5f*space);

    float maxW = 0;

    for (int y = 0; y < array.Length; y++) {

      IF_Char[][] symbols = new IF_Char[berryarray[y].Length] [];

      // первым делом узнаем ширину строки
      float stringL = 0;
      for (int i = 0; i < berryarray[y].Length; i++) {
        string b = berryarray[y][i];
        IF_Char[] symbolsString = new IF_Char [b.Length];
        symbols [i] = symbolsString;
        for (int j = 0; j < b.Length; j++) {
          symbols[i][j] = InterfaceAPvDZ.isAsia ? IF_Char_asia.GetItem (b[j]) : (isBig ? IF_Char_big.GetItem (b[j]) : IF_Char_small.GetItem (b[j]));
          if (!symbols[i][j].isDiacritic) stringL += symbols[i][j].xAdvance + EXTRA_SPACE_BETWEEN_SYMBOLS;
        }
      }
      stringL += (berryarray[y].Length-1)*(3 + EXTRA_SPACE_BETWEEN_SYMBOLS) - EXTRA_SPACE_BETWEEN_SYMBOLS;

      if (stringL > maxW) maxW = stringL;
      
      float left;
      if (InterfaceAPvDZ.isAsia) {
        stringL += 2;
        left = -(a%3)*0.5f*stringL + 1;
      }
      else
        left = Mathf.Floor (-(a%3)*0.5f*stringL);
      
      // далее расставляем каждый символ

      for (int i = 0; i < berryarray[y].Length; i++) {
        
        for (int j = 0; j < berryarray[y][i].Length; j++) {
          
          IF_Char f = symbols[i][j];
          
          Rect center;
          if (!APvDZ_Platform.isStandAlone) {
            center = new Rect (
            _center.x + (left + f.offset.x - 0.5f)*IF_ElementSized.MAGIC_NUMBER*myscale, 
            _center.y + (-f.textureRect.height - f.offset.y + top + (InterfaceAPvDZ.isAsia ? IF_Char_asia.LINE_OFFSET : isBig ? IF_Char_big.LINE_OFFSET : IF_Char_small.LINE_OFFSET) - 0.5f)*IF_ElementSized.MAGIC_NUMBER*myscale, 
            (f.textureRect.width + 1)*IF_ElementSized.MAGIC_NUMBER*myscale, 
            (f.textureRect.height + 1)*IF_ElementSized.MAGIC_NUMBER*myscale);
          } else {
            center = new Rect (
            _center.x + (left + f.offset.x - 0.3f)*IF_ElementSized.MAGIC_NUMBER*myscale, 
            _center.y + (-f.textureRect.height - f.offset.y + top + (InterfaceAPvDZ.isAsia ? IF_Char_asia.LINE_OFFSET : isBig ? IF_Char_big.LINE_OFFSET : IF_Char_small.LINE_OFFSET) - 0.3f)*IF_ElementSized.MAGIC_NUMBER*myscale, 
            (f.textureRect.width + 0.6f)*IF_ElementSized.MAGIC_NUMBER*myscale, 
            (f.textureRect.height + 0.6f)*IF_ElementSized.MAGIC_NUMBER*myscale);        
          }

          if (f.isDiacritic) {
            IF_Char n = InterfaceAPvDZ.isAsia ? IF_Char_asia.GetItem (berryarray[y][i][j-1]) : (isBig ? IF_Char_big.GetItem (berryarray[y][i][j-1]) : IF_Char_small.GetItem (berryarray[y][i][j-1]));
            center.x-= (n.xAdvance + EXTRA_SPACE_BETWEEN_SYMBOLS - (n.textureRect.width - f.textureRect.width)*0.5f)*IF_ElementSized.MAGIC_NUMBER*myscale;
            center.y-=(n.textureRect.height)*IF_ElementSized.MAGIC_NUMBER*myscale;
          }
          
          Rect uvRect;
          if (!APvDZ_Platform.isStandAlone) {
            uvRect = new Rect ((f.textureRect.x - 0.5f)*8, (f.textureRect.y - 0.5f)*8, (f.textureRect.width + 1)*8, (f.textureRect.height + 1)*8);
          }
          else if (InterfaceAPvDZ.isAsia) {
            uvRect = new Rect ((f.textureRect.x - 0.4f)*8, (f.textureRect.y - 0.4f)*8, (f.textureRect.width + 0.8f)*8, (f.textureRect.height + 0.8f)*8);            
          }
          else {
            uvRect = new Rect ((f.textureRect.x*0.75f - 0.3f)*8, (f.textureRect.y*0.75f - 0.3f)*8, (f.textureRect.width*0.75f + 0.6f)*8, (f.textureRect.height*0.75f + 0.6f)*8);            
          } 
          
          Set1x1MeshPart (uvRect, color, (_depth - offset)*0.1f, center, index*4, index*6);
          
          if (!f.isDiacritic) left+= f.xAdvance + EXTRA_SPACE_BETWEEN_SYMBOLS;
          
          index ++;
          
        }
        left+= 3 + EXTRA_SPACE_BETWEEN_SYMBOLS;
      }
      
      top+= (InterfaceAPvDZ.isAsia ? IF_Char_asia.LINE_HEIGHT : isBig ? IF_Char_big.LINE_HEIGHT : IF_Char_small.LINE_HEIGHT);
      
    }
    
    AssignMesh ();
    
    _size_ = new Vector2 (maxW, space)*myscale*IF_ElementSized.MAGIC_NUMBER;
    
    return _size_;
  }
}
