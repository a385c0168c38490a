using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reveals ORIGINAL_TEXT on this object's Text one character at a time, one step at a time.
/// </summary>
public class TW_MultiStrings_Regular : MonoBehaviour
{
    public static TW_MultiStrings_Regular instance;
    [HideInInspector] public int pointer;

    /// <summary>
    /// Если LaunchOnStart == true, тайпрайтер запустится автоматически.
    /// Если LaunchOnStart == false, тайпрайтер нужно будет запустить вручную,
    /// вызвав "StartTypewriter()" и вписав туда ссылку на TW_MultiStrings_Regular.cs
    /// </summary>
    public bool LaunchOnStart = true;
    /// <summary>
    /// This is counted in steps, not seconds. Each step adds 1 to time, and the index advances when
    /// time reaches timeOut. For example, 3 advances every third step of about 0.01 s.
    /// </summary>
    public float timeOut = 0.1f; //Время между появлением символов
    
    /// <summary>
    /// MultiStrings массив, содержащий в себе все строки, которые нужно отпечатать
    /// </summary>
    public string[] MultiStrings = new string[1];

    /// <summary>
    /// ORIGINAL_TEXT ссылка на одну из строк в массиве MultiStrings
    /// </summary>
    public string ORIGINAL_TEXT;

    private float time; //буфер
    private int сharIndex; //авто-инкремент
    private int index_of_string;
    private bool start;
    private List<int> n_l_list;

    /// <summary>
    /// Pointer 0 means no pointer. GetPointerSymbol returns empty for it instead of "None".
    /// </summary>
    private static string[] PointerSymbols = new string[5] { "None", "<", "_", "|", ">" };


    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // The first string always comes from the Text component, and the display is cleared before
        // typing starts.
        MultiStrings[0] = gameObject.GetComponent<Text>().text;

        ORIGINAL_TEXT = gameObject.GetComponent<Text>().text;
        this.gameObject.GetComponent<Text>().text = string.Empty;

        if (LaunchOnStart == true)
        {
			StartTypewriter ();
        }
    }

    private void Update()
    {
        // Each frame may launch one step. The step clears start until it ends, so steps never
        // overlap.
        if (start == true)
        {
            NewLineCheck(ORIGINAL_TEXT);
        }
    }

    /// <summary>
    /// Запускает тайпрайтер вручную (при параметре LaunchOnStart == false)
    /// </summary>
    public void StartTypewriter()
    {
        start = true;
        сharIndex = 0;
        time = 0f;
    }

	/// <summary>
	/// Leaves one character for the next step to reveal.
	/// </summary>
	public void SkipTypewriter() {
		сharIndex = ORIGINAL_TEXT.Length - 1;
	}

    /// <summary>
    /// Переход на следующую строку
    /// </summary>
    public void NextString()
    {
        start = true;
        сharIndex = 0;
        time = 0;

        // After the last string, wraps back to the first.
        if (index_of_string + 1 < MultiStrings.Length)
        {
            index_of_string = index_of_string + 1;
        }
        else
        {
            index_of_string = 0;
        }
        ORIGINAL_TEXT = MultiStrings[index_of_string];
    }

    /// <summary>
    /// Переход на последнюю строку
    /// </summary>
    public void LastString()
    {
        start = true;
        ORIGINAL_TEXT = MultiStrings[MultiStrings.Length - 1];
        сharIndex = ORIGINAL_TEXT.Length - 1;       
    }

    void NewLineCheck(string S)
    {
        if (S.Contains("\n") == true)
        {
            StartCoroutine(MakeTypewriterTextWithNewLine(S, GetPointerSymbol(), MakeList(S)));
        }
        else
        {
            StartCoroutine(MakeTypewriterText(S, GetPointerSymbol()));
        }
    }

    /// <summary>
    /// Основная функция скриптв. Запускается каждый раз, когда символ появляется		
    /// </summary>
    /// <param name="ORIGINAL"> Немного кривая переменная - по-хорошему, достаточно было бы
    /// ЗАПИСАТЬ В ОДНУ ПЕРЕМЕННУЮ СТРОКУ, но если так сделать, строчка сжимается в одном месте,
    /// уходя вправо после разворачивания. Поэтому в данную переменную записывается ПРОСТРАНСТВО до
    /// того момента, как строка не будет полностью отпечатана. Глиф, используемый для скроллинга не задействован.</param>
    /// <param name="POINTER">Выбор глифа для скроллинга</param>
    /// <returns>Добавляет символы по очереди, заметая пробелом. Как недостаток - если запустить следующую
    /// строчку до того момента, как предыдущая будет закончена - следующая строчка отпечатает предыдущую целиком</returns>
    IEnumerator MakeTypewriterText(string ORIGINAL, string POINTER)
    {
        start = false;

        // Typing stops once the index passes Length. For "abc" the steps show "", "a", "ab", then
        // "abc" with no pointer.
        if (сharIndex != ORIGINAL.Length + 1)
        {
            // Padding keeps the line as wide as the full text. For length 5 and "_" at index 2,
            // the result is "ab" + "_" + 2 spaces.
            string emptyString = new string(' ', ORIGINAL.Length - POINTER.Length);
            string TEXT = ORIGINAL.Substring(0, сharIndex);

            if (сharIndex < ORIGINAL.Length)
            {
                TEXT = TEXT + POINTER + emptyString.Substring(сharIndex);
            }

            gameObject.GetComponent<Text>().text = TEXT;
            time = time + 1;
            yield return new WaitForSeconds(0.01f);
            CharIndexPlus();
            start = true;
        }
    }

    IEnumerator MakeTypewriterTextWithNewLine(string ORIGINAL, string POINTER, List<int> List)
    {
        start = false;

        if (сharIndex != ORIGINAL.Length + 1)
        {
            string emptyString = new string(' ', ORIGINAL.Length - POINTER.Length);
            string TEXT = ORIGINAL.Substring(0, сharIndex);

            if (сharIndex < ORIGINAL.Length)
            {
                TEXT = TEXT + POINTER + emptyString.Substring(сharIndex);
            }

            TEXT = InsertNewLine(TEXT, List);
            gameObject.GetComponent<Text>().text = TEXT;
            time = time + 1;
            yield return new WaitForSeconds(0.01f);
            CharIndexPlus();
            start = true;
        }
    }

    /// <summary>
    /// Records the position of every '\n' in the full string.
    /// </summary>
    List<int> MakeList(string S)
    {
        n_l_list = new List<int>();

        for (int i = 0; i < S.Length; i++)
        {
            if (S[i] == '\n')
            {
                n_l_list.Add(i);
            }
        }

        return n_l_list;
    }

    /// <summary>
    /// Newlines not yet typed are put back into the padding at their original positions, so later
    /// lines keep their place.
    /// </summary>
    string InsertNewLine(string _TEXT, List<int> _List)
    {
        for (int i = 0; i < _List.Count; i++)
        {
            if (сharIndex - 1 < _List[i])
            {
                _TEXT = _TEXT.Insert(_List[i], "\n");
            }
        }

        return _TEXT;
    }

    string GetPointerSymbol()
    {
        if (pointer == 0)
        {
            return string.Empty;
        }
        else
            return PointerSymbols[pointer];
    }

    void CharIndexPlus()
    {
        if (time >= timeOut)
        {
            time = 0;
            сharIndex = сharIndex + 1;
        }
    }

    /// <summary>
    /// Returns true while characters remain, and logs on every call.
    /// </summary>
    public bool TypewriterMoving() {
        if (сharIndex < ORIGINAL_TEXT.Length) {
            Debug.Log ("typewriter moving");
            return true;
        } else {
            Debug.Log ("typewriter  not moving");
            return false;
        }

    }
}
