using UnityEngine;
using System.Collections;

// ------------------------------------------------------
// ProtoBuff 雖然效能比 XML 更好 , 但是他無法相容於舊資料
// 因此針對 良心連跳 2D , 撰寫一個簡單的輔助物件
//
// 使用範例
// TeldatiaHttpHelper helper = new TeldatiaHttpHelper ("抓取資料的網址") ;
// helper.Send () ;
// 
// ------------------------------------------------------

public  class TeldatiaHttpHelper 
{
    private string m_URL;

    private WWW m_WWW;      // 用來取得伺服器端資料

    private Hashtable m_PostArgs;

    // 是否已經抓完回應值了
    private bool m_IsDone;

    // 把初始化放到建構函式裡面
    // 這樣就會減少出錯的機會 (忘記呼叫初始化函式)
    public TeldatiaHttpHelper(string iURL)
    {
        m_URL = iURL;                // 儲存網址 ;
        // m_WWW stays null until Send starts the request, so text, texture, bytes and GET need
        // Send to have been called first.
        m_WWW = null;
        m_IsDone = false;
    }

    // ------------------------------------------------------
    // ------------------------------------------------------
    #region 屬性
    public bool isDone { get { return m_IsDone; } }
    // 取得文字
    public string text
    {
        get 
        {
            // On a request error the warning is logged and callers get an empty string instead of
            // the reply body.
            if (m_WWW.error != null)
            {
                Debug.LogWarning(m_WWW.error);
                return string.Empty;
            }
            return m_WWW.text;
        }
    }

    // 取得貼圖 (如果網址是貼圖的話)
    public Texture texture { get { return m_WWW.texture; } }
    // 取得快取下的物件
    public byte[] bytes { get { return m_WWW.bytes; } }
    #endregion

    // ------------------------------------------------------
    // ------------------------------------------------------
    #region POST 相關
    /// <summary>
    /// 新增一個 POST 的參數
    /// </summary>
    /// <param name="iName"></param>
    /// <param name="iValue"></param>
    public void POST(string iName, string iValue)
    {
        if (m_PostArgs == null)
        {
            m_PostArgs = new Hashtable();
        }

        // A repeated name keeps its first value; later calls with the same name are ignored.
        if (m_PostArgs.ContainsKey(iName) == false)
        {
            m_PostArgs.Add(iName, iValue);
        }
    }
    #endregion

    // ------------------------------------------------------
    // ------------------------------------------------------
    #region Tag 解析
    /// <summary>
    /// 取得傳入的變數所的值
    /// EX : sRetTeldatia
    /// </summary>
    /// <returns></returns>
    public string GET(string iPropertyName)
    {
        if (m_WWW.text != null)
        {
            // The value is read from the first "=" that follows the first match of the name, up to
            // the line's end; a name or "=" that is not there gives an empty string.
            int iIndex = m_WWW.text.IndexOf( iPropertyName) ;
            int iValIndex1 = iIndex < 0 ? -1 : m_WWW.text.IndexOf("=", iIndex);
            if (iValIndex1 < 0)
            {
                return string.Empty;
            }
            int iValIndex2 = m_WWW.text.IndexOf("\n", iValIndex1);
            if (iValIndex2 < 0)
            {
                iValIndex2 = m_WWW.text.Length;
            }

            return m_WWW.text.Substring(iValIndex1 + 1, iValIndex2 - iValIndex1 - 1);
        }

        return string.Empty;
    }
    #endregion

    // ------------------------------------------------------
    // ------------------------------------------------------
    #region 發送URL
    // 發送網址出去
    public void Send()
    {
        // Reset first so a repeated Send reports not done until the new reply arrives.
        m_IsDone = false;
        TeldatiaTrhead.Start( RunWWW() );
    }

    // 真正跑 WWW 的函式
    private IEnumerator RunWWW()
    {
        // With no POST call the request goes out as a plain GET; any POST call turns it into a
        // form POST.
        if (m_PostArgs == null)
        {
            m_WWW = new WWW(m_URL);
        }
        else
        {
            m_WWW = new WWW( m_URL , GetPostData());
        }
        
        // Yielding the WWW resumes this routine only after the download ends, whether it ended in
        // success or error, so isDone turns true only after that.
        yield return m_WWW;
        m_IsDone = true;
    }

    // 因為 WWW , 取得 WWWForm 後 , 必需使用 m_WWWForm 才能辨認
    // 不能直接存與
    private WWWForm GetPostData()
    {
        WWWForm iForm = new WWWForm();
        // Hashtable enumeration does not follow insertion order, so the field order in the form is
        // not fixed.
        foreach (DictionaryEntry iE in m_PostArgs)
        {
            iForm.AddField(iE.Key.ToString(), iE.Value.ToString());
        }
        return iForm;
    }

    // 除錯用的參數列
    public string GetPostString()
    {
        string iOut = "?";

        foreach (DictionaryEntry iE in m_PostArgs ?? new Hashtable())
        {
            Debug.Log(iE.Key.ToString() + " , " + (iE.Key == null) + " , " + (iE.Value == null));
						iOut += iE.Key.ToString() + "=" + iE.Value.ToString() + "&";
        }

				iOut = iOut.Substring (0 , iOut.Length - 1);
        return iOut;
    }

    #endregion
}
