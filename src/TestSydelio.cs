/*
 * Runs the Sydelio backend flow once at start. It logs in with the device UID, reads the account,
 * and stores int, float and string prefs with OwenerRead and OwnerWrite permissions. It then reads
 * coin back and prints it, with each step awaited in turn.
 */
using UnityEngine;
using Sydelio;

public class TestSydelio : MonoBehaviour
{
  async void Start()
  {
    var gm = SydelioBackend.getInstance();    
    
    await gm.LoginWithDeviceUID();
    var account = await gm.GetAccountInfo();

    var writingacks = await gm.SetPrefInt("coin", 10200, ReadPermission.OwenerRead,WritePermession.OwnerWrite);
    writingacks = await gm.SetPrefInt("apple", 40, ReadPermission.OwenerRead,WritePermession.OwnerWrite);
    writingacks = await gm.SetPrefInt("orange", 50, ReadPermission.OwenerRead, WritePermession.OwnerWrite);
    writingacks = await gm.SetPrefFloat("damage", 20.5f, ReadPermission.OwenerRead, WritePermession.OwnerWrite);          
    writingacks = await gm.SetPrefString("girlfriend", "nakama", ReadPermission.OwenerRead, WritePermession.OwnerWrite);

    var coin = await gm.GetPrefInt("coin");
    Debug.Log("Coint: " + coin);
  }
}
