/*
 * Rank tiers as an editor asset. Each RankInfo carries an icon, a name, purchase bonus and
 * discount fractions, three perk flags and an Lp value, and turns these into a perk description.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "RankInfo", menuName = "Datas/RankData")]
public class RankData : ScriptableObject
{
	public List<RankInfo> Infos;
}

[System.Serializable]
public class RankInfo
{
	//Icon
	[SerializeField]
	private Sprite _icon;

	//Name
	[SerializeField]
	private string _name;

	//Perchase
	[SerializeField]
	private float _perchaseBonus;

	//Store
	[SerializeField]
	private float _discount;

	//SpinnBonus
	[SerializeField]
	private bool _isSpinReward;

	//Reward Quest complete
	[SerializeField]
	private bool _isDoubleQuest;

	//x1.5 Coin Income
	[SerializeField]
	private bool _isDoubleCoinInCome;

	/// <summary>
	/// Not set by the parameterized constructor; it gets a value only from the inspector or the Lp
	/// setter.
	/// </summary>
	[SerializeField]
	private int _lp;


	public RankInfo()
	{ 

	}
	/// <summary>
	/// Sets every field except _lp, which keeps its default of 0.
	/// </summary>
	public RankInfo(Sprite icon, string name , float perchaseBonus , 
				float discount, bool isSpinReward,
				bool isDoubleQuest, bool isDoubleCoinInCome
		)
	{
		_icon = icon;
		_name = name;
		_perchaseBonus = perchaseBonus;
		_discount = discount;
		_isSpinReward = isSpinReward;
		_isDoubleQuest = isDoubleQuest;
		_isDoubleCoinInCome = isDoubleCoinInCome;
	}

	public Sprite Icon { get { return _icon; } set { _icon = value; } }
	public string Name { get { return _name; } set { _name = value; } }

	public float PerchaseBonus { get { return _perchaseBonus; } set { _perchaseBonus = value; } }
	public float Discount { get { return _discount; } set { _discount = value; } }

	public bool IsSpinReward { get { return _isSpinReward; } set { _isSpinReward = value; } }
	public bool IsDoubleQuest { get { return _isDoubleQuest; }set { _isDoubleQuest = value; } }
	public bool IsDoubleCoinInCome { get { return _isDoubleCoinInCome; }set { _isDoubleCoinInCome = value; } }

	public int Lp { get { return _lp; } set { _lp = value; } }

	/// <summary>
	/// The purchase bonus and discount are shown as percents with G7, so 0.15 gives "- Purchase
	/// bonus 15 %". Each true perk flag appends one more line, and false flags add nothing.
	/// </summary>
	public string GetDescription()
	{
		return $"- Purchase bonus {_perchaseBonus * 100:G7} %\n- Discount {_discount * 100:G7} %" 
			+ ((IsSpinReward)? "\n- Increase spine reward and change":string.Empty)
			+ ((IsDoubleQuest) ? "\n- Double coin from quest" : string.Empty)
			+ ((IsDoubleCoinInCome) ? "\n- Increase 1,5 time coin income" : string.Empty);
	}
}
