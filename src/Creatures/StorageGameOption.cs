/*
 * Keeps on/off game options and persists six of them as consecutive Int32 values in
 * gameoption.save under Application.persistentDataPath. Save writes and Load reads the same fixed
 * order, so the two methods must change together. Load assigns the fields directly, so loading
 * bypasses the background-music setter that mutes sound. The four bool flags are kept in memory
 * only and start from their initializers each run.
 */
using UnityEngine;
using System.IO;
using System.Text;

namespace Creatures
{
    public enum GameOptionState
    {
        /// <summary>
        /// ON is 0, so default(GameOptionState) is ON and the three fields declared without an
        /// initializer also start ON.
        /// </summary>
        ON = 0,
        OFF,
    }
    
    public class StorageGameOption : GSingleton<StorageGameOption>
    {
        GameOptionState _stateSfx = GameOptionState.ON;
        GameOptionState _stateBgm = GameOptionState.ON;
        GameOptionState _statePush = GameOptionState.ON;
        GameOptionState _stateLeftMenu;
        GameOptionState _stateLowEnd;
        GameOptionState _stateAutoButton;

        /// <summary>
        /// Neither Save nor Load touches these four flags.
        /// </summary>
        bool _isOnOffOptionAccount = false;
        bool _isOnOffOptionInfo = false;
        bool _isOnOffTermsPopup = true;
        bool _isOnOffEventPopup = false;

        public GameOptionState stateSfx
        {
            get { return _stateSfx; }
            set { _stateSfx = value; }
        }
        public GameOptionState stateBgm
        {
            get { return _stateBgm; }
            // Only this setter has a side effect: ON unmutes the SoundManager and any other value
            // mutes it.
            set { _stateBgm = value; 

                if(_stateBgm == GameOptionState.ON)
                    GSingleton<SoundManager>.instance.Mute(false);
                else
                    GSingleton<SoundManager>.instance.Mute(true);
            }
        }
        public GameOptionState statePush
        {
            get { return _statePush; }
            set { _statePush = value; }
        }
        public GameOptionState stateLeftMenu
        {
            get { return _stateLeftMenu; }
            set { _stateLeftMenu = value; }
        }
        public GameOptionState stateLowEnd
        {
            get { return _stateLowEnd; }
            set { _stateLowEnd = value; }
        }
        public GameOptionState stateAutoButton
        {
            get { return _stateAutoButton; }
            set { _stateAutoButton = value; }
        }
        /// <summary>
        /// Each flag is true only for ON. A value read from the file that is neither 0 nor 1 counts
        /// as off.
        /// </summary>
        public bool isBgmOn { get { return _stateBgm == GameOptionState.ON ? true: false; } }
        public bool isSfxOn { get { return _stateSfx == GameOptionState.ON ? true: false; } }
        public bool isPushOn { get { return _statePush == GameOptionState.ON ? true: false; } }
        public bool isLeftMenu { get { return _stateLeftMenu == GameOptionState.ON ? true: false; } }
        public bool isLowEnd { get { return _stateLowEnd == GameOptionState.ON ? true: false; } }
        public bool isAutoButtonOn { get { return _stateAutoButton == GameOptionState.ON ? true: false; } }

        public bool isOnOffOptionAccount
        {
            get { return _isOnOffOptionAccount; }
            set { _isOnOffOptionAccount = value; }
        }

        public bool isOnOffOptionInfo
        {
            get { return _isOnOffOptionInfo; }
            set { _isOnOffOptionInfo = value; }
        }

        public bool isOnOffTermsPopup
        {
            get { return _isOnOffTermsPopup; }
            set { _isOnOffTermsPopup = value; }
        }

        public bool isOnOffEventPopup
        {
            get { return _isOnOffEventPopup; }
            set { _isOnOffEventPopup = value; }
        }

        public void Save()
        {
            string path = Util.StringFormat(new string[] {Application.persistentDataPath, "/gameoption.save"});

            // FileMode.Create creates the file or truncates an existing one, so each save replaces
            // the previous contents.
            FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
            if(null == fileStream)  return ;

            BinaryWriter writer = new BinaryWriter(fileStream);

            // Writes 24 bytes in total, six 4-byte ints, in the order Load reads them.
            writer.Write((int)_stateSfx);
            writer.Write((int)_stateBgm);
            writer.Write((int)_statePush);
            writer.Write((int)_stateLeftMenu);
            writer.Write((int)_stateLowEnd);
            writer.Write((int)_stateAutoButton);

            writer.Close();
            fileStream.Close();
        }

        public void Load()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(Application.persistentDataPath);
            sb.Append("/gameoption.save");

            string path = sb.ToString();

            FileInfo fi = new FileInfo(path);

            // With no file, the current values stay as they are, which are the defaults on first
            // run.
            if(fi.Exists == false)  return ;

            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            if(null == fileStream)  return ;

            BinaryReader reader = new BinaryReader(fileStream);

            // A file shorter than 24 bytes makes ReadInt32 throw EndOfStreamException, leaving the
            // fields read before it already assigned. Values are cast without a range check.
            int soundSfx = reader.ReadInt32();
            _stateSfx = (GameOptionState)soundSfx;
            
            int soundBgm = reader.ReadInt32();
            _stateBgm = (GameOptionState)soundBgm;
            
            int push = reader.ReadInt32();
            _statePush = (GameOptionState)push;
            
            int stateLeftMenu = reader.ReadInt32();
            _stateLeftMenu = (GameOptionState)stateLeftMenu;
            
            int lowEnd = reader.ReadInt32();
            _stateLowEnd = (GameOptionState)lowEnd;
            
            int autoButton = reader.ReadInt32();
            _stateAutoButton = (GameOptionState)autoButton;
            
            reader.Close();
            fileStream.Close();
        }

        public static void Delete()
        {
            StringBuilder sb = new StringBuilder();
            
            sb.Append(Application.persistentDataPath);
            sb.Append("/gameoption.save");
            
            // File.Delete does not throw when the file is absent. In-memory values are left
            // unchanged.
            File.Delete(sb.ToString());
        }
    }
}
