/// <summary>
/// Data classes for placing a bet and reading the response: the request carries client and player
/// tokens plus a random value, and the response bundles input, ticket, balance and status.
/// </summary>
public class BalanceData
    {
    	public decimal BalanceBefore { get; set; }
    	public decimal BalanceAfter { get; set; }
    }
public class ClientBaseRequest
    {
    	public string ClientToken { get; set; }
    	public long PlayerTokenId { get; set; }
    	public long Rand
    	{
    		set => _Rand = value;
    		get
    		{
    			// A nonzero value set earlier is returned unchanged; otherwise each read builds a
    			// new four-digit value.
    			if (_Rand != 0)
    			{
    				return _Rand;
    			}
    
    			int rand = 0;
    			for (int i = 0; i < 4; ++i) // 4 cyfry na int32
    			{
    				// Digit i is scaled by 10^i, so digits 3, 0, 7 and 2 give 3 + 0 + 700 + 2000 =
    				// 2703, always within 0..9999.
    				rand += (int)(UnityEngine.Random.Range(0, 10) * UnityEngine.Mathf.Pow(10, i));
    			}
    			return rand;
    		}
    	}
    	private long _Rand;
    }
public class PlaceBetData : ClientBaseRequest
    {
    	public string Input { get; set; }
    	public string Debug { get; set; }
    	public string ExtraData { get; set; }
    }
public class PlaceBetResponse
    {
    	public Game_Engine.NineSquarePokerInput Input { get; set; }
    	public Game_Engine.NineSquarePokerTicket Ticket { get; set; }
    	public BalanceData Balance { get; set; }
    	public BaseCode.StatusDataObject Status { get; set; }
    }
