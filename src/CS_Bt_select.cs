/*
 * Sets up one stage-select button. Init places it in a vertical list, tints it and loads its icon
 * according to its activity value. Clicks reach the title screen only when the button is active,
 * and SetEJ switches the language of its label.
 */
using UnityEngine;
using UnityEngine.UI;
public class CS_Bt_select : MonoBehaviour
{
    public const int SEL_TAKASA = 96;
    public const int SEL_SUKIMA = 1024 / 64;

    private CS_GUI_Title gTitle;
    private int index;
    private int pActive;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Init(CS_GUI_Title theTitle, int theIndex, int theActive)
    {
        gTitle = theTitle;
        index = theIndex;
        pActive = theActive;
        RectTransform myRect = gameObject.GetComponent<RectTransform>();
        // Rows start 16 px down and step by 96 + 16 = 112 px, so index 1 sits at 16 and index 3 at
        // 240.
        int offsetY = SEL_SUKIMA + (SEL_TAKASA + SEL_SUKIMA) * (theIndex - 1);
        myRect.anchoredPosition = new Vector2(40, -offsetY);
        Color myColor;
        if (0 < pActive)
        {
            myColor = new Color(0.3867f, 0.985f, 0.752f);
        }
        else
        {
            myColor = new Color(0.5f, 0.5f, 0.5f);
        }
        GetComponent<Image>().color = myColor;
        transform.Find("EJT").GetComponent<Text>().color = myColor;
        string str = string.Empty;
        // Indices below 10 are zero-padded, so 7 loads icon 07. An activity of 2 picks the on
        // icon; any other value picks the off one.
        if(index < 10)
        {
            str += "0";
        }
        str += index;
        if (pActive == 2)
        {
            str = "GUI/title/stageIcon/on/" + str;
        }
        else
        {
            str = "GUI/title/stageIcon/off/" + str;
        }
        transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>(str);
    }

    public void MessageReceiverFromButton()
    {
        if(0 < pActive)
        {
            gTitle.StageSelected(index);
        }
    }

    public void SetEJ(int theLanguage)
    {
        Text myObj = transform.Find("EJT").GetComponent<Text>();
        if(theLanguage == 1)
        {
            myObj.fontSize = 32;
            // Language 1 gives the Japanese label and any other value gives English; both show
            // index + 1.
            myObj.text = "ス テ ー ジ  " + (index + 1);
        }
        else
        {
            myObj.fontSize = 36;
            myObj.text = "S T A G E  " + (index + 1);
        }
    }
}
