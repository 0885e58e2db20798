/*
 * A UI Text that keeps the raw string assigned through text, and hands the base class a copy
 * shaped by ArabicFixer, optionally with tashkeel marks and Hindu digits.
 */
using UnityEngine;
using ArabicSupport;

namespace UnityEngine.UI
{
public class ArabicText : Text {
    [SerializeField]
    [TextArea(3,10)]
    protected string _originalText;

    [SerializeField]
    protected bool m_tashkeel = false;

    [SerializeField]
    protected bool m_hinduNumbers = false;

    public override string text
    {
        get
        {
            // Until text is first assigned, the getter falls back to the base class's serialized
            // text, so the inspector value is returned.
            if (_originalText == null)
            {
                _originalText = m_Text;
            }
            return _originalText;
                
        }
        set
        {
            _originalText = value;
            // The two options are read only here, so a change to showTashkeel or useHinduNumbers
            // takes effect on the next assignment to text.
            string l_text = ArabicFixer.Fix(value, m_tashkeel, m_hinduNumbers);
            base.text = l_text;
        }
    }

    // tashkeel
    //
    public bool showTashkeel
    {
        get
        {
            return m_tashkeel;
        }
        set
        {
            m_tashkeel = value;
        }
    }


	// hinduNums
	//
	public bool useHinduNumbers
	{
		get
		{
			return m_hinduNumbers;
		}
		set
		{
			m_hinduNumbers = value;
		}
	}
};
}
