/*
 * Base class for each game's entry behaviour. On Awake it registers itself in the shared data
 * center under its Key and then runs the subclass hook. GoTo removes that registration before
 * asking the game center to switch games. GameMainLua only has empty Unity callbacks.
 */
using UnityEngine;
using PrireLor.Net;
using XAsset;
using Pelvevan.Main;
using Newtonsoft.Json;

namespace Pelvevan.Core
{
    public abstract class GameMainC : MonoBehaviour
    {
        NetMgr netmgr;
        public abstract string Key { get; }
        void Awake()
        {
            FenraTra.Instance.DataCenter.Set(this.Key, this);
            OnInte();
        }
        protected virtual void OnInte()
        {

        }
        protected virtual void OnClearData()
        {
            FenraTra.Instance.DataCenter.Remove(Key);
        }
        public void GoTo(string game)
        {
            OnClearData();
            FenraTra.Instance.GameCenter.SwitchGame(game);
        }
    }
    public class GameMainLua : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }
        // Update is called once per frame
        void Update()
        {
        }
    }
}
