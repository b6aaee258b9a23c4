/*
 * Snapshot of the profile exchanged with the server, filled by PlayerInfo.BackupOnline and applied
 * by RestoreOnline. ToString renders it, including the Ships and Drones lists, as JSON with
 * Nakama's TinyJson writer.
 */
using System.Collections.Generic;
using Nakama.TinyJson;

public class PlayerServerInfo
{
	public int Gold;
	public int Gem;
	public int IndexShip;
	public int IndexDrone = -1;
	public List<int> NumberItem;
	public List<int> HighestScore;
	public int EndlessHighestScore;
	public int EndlessHighestWave;
	public int CurrentLp;
	public int CurrentLevel;
	public List<ShipDataInfor> Ships = new List<ShipDataInfor>();
	public List<ShipDataInfor> Drones = new List<ShipDataInfor>();

	public override string ToString()
	{
		return JsonWriter.ToJson(this);
	}
}
