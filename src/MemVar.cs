/*
 * Holds a float with tamper checks: three copies plus two check values derived from it. The setter
 * writes both check values and all copies. The getter resets everything to zero when the check
 * values mismatch or the copies disagree. save and load keep the value and check values in
 * PlayerPrefs under keys prefixed with memName.
 */
using UnityEngine;
	
public class MemVar  {

	private const int cnt = 3;
	private const float sec = 590f;
	
	private float[] _vars;
	private float hash1;
	private float hash2;
	
	private string memName = string.Empty;

	public MemVar(string saveName)
	{
		memName = saveName;
		_vars = new float[cnt];
		
		assignAll(0f);
		calcHash(0f);
	
	}
	
	public float val{
		get{
			if(!checkHash(_vars[0],hash1,hash2))
			{
				Debug.LogError("wrong hash: "+memName);
				assignAll(0f);
				calcHash(0f);
			}else if(!checkMulti(_vars[0])){
				//check multiple values if they are equal 
				Debug.LogError("wrong multi: "+ memName);
				assignAll(0f);
				calcHash(0f);
			}

			return _vars[0];
		}
		set{
			calcHash(value);
			assignAll(value);
		}
	}
	
	
	public void save()
	{
		PlayerPrefs.SetFloat(memName+"_sie",_vars[0]);
		PlayerPrefs.SetFloat(memName+"_zaman", hash1);
		PlayerPrefs.SetFloat(memName+"_polo", hash2);
	}
	
	public void load()
	{
		if(PlayerPrefs.HasKey(memName+"_sie") && PlayerPrefs.HasKey(memName+"_zaman") && PlayerPrefs.HasKey(memName+"_polo"))
		{
			float value = PlayerPrefs.GetFloat(memName+"_sie");
			float hi1 = PlayerPrefs.GetFloat(memName+"_zaman");
			float hi2 = PlayerPrefs.GetFloat(memName+"_polo");
			
			if(checkHash(value,hi1,hi2))
			{
				assignAll(value);
				calcHash(value);
			}else{
				// A failed check on load also overwrites the stored keys with zero.
				assignAll(0f);
				calcHash(0f);
				save();
			}
		}else{
			// With any key missing, the value becomes zero and nothing is written.
			assignAll(0f);
			calcHash(0f);
		}


	}

	/// <summary>
	/// Example: value 10 gives hash1 = (10 + 590) * 2 = 1200 and hash2 = (1200 - 590) * 4 - 10 = 2430.
	/// </summary>
	private void calcHash(float value)
	{
		hash1 = (value+sec)*2f;
		hash2 = (hash1-sec)*4f - value;
	}

	private bool checkMulti(float value)
	{
		for(int i=0;i < cnt;i++)
		{
			if(_vars[i] != value){return false;}
		}

		return true;
	}

	private bool checkHash(float v, float hi1, float hi2)
	{
		// Same formula as calcHash, compared with exact float equality.
		float thi1 = (v+sec)*2f;
		float thi2 = (thi1-sec)*4f - v;
		
		if(thi1==hi1 && thi2==hi2)
		{
			return true;
		}
		
		return false;
	}
	
	private void assignAll(float val)
	{
		for(int i=0;i < cnt;i++)
		{
			_vars[i] = val;
		}
	}
}
