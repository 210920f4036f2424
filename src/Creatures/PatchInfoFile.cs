/*
 * Tracks the patch state of the device: the local and remote paths of the asset bundle info file,
 * the bundles it lists, and which of them must be downloaded. Initialize has to run first to set
 * the info file name and local path. UpdateRemoteURL has to run before any download to set the
 * remote folder and the info file URL. DownloadAssetBundleInfoFileAsync records the bundle
 * versions of the old local file, replaces that file with the remote copy, parses it into
 * _assetBundleInfos and _nameInfos, records the new versions, and passes the new or raised bundles
 * to _patchDownloadFunc. The WebClient downloads report back through downloadProgress,
 * downloadStateMessage, isFailDownloadFile and _downloadFileCallback.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.IO;
using System.Net;

namespace Creatures
{
    public class PatchInfoFile : GSingleton<PatchInfoFile>
    {
        private string _appVersion = string.Empty;
        public string appVersion
        {
            get { return _appVersion; }
            set { _appVersion = value; }
        }

        /// <summary>
        /// BuildCurentCompareData fills this from the app version line of the local info file
        /// before that file is replaced, so it keeps the previous app version while appVersion gets
        /// the new one.
        /// </summary>
        private string _appVersionOld = string.Empty;
        public string appVersionOld
        {
            get { return _appVersionOld; }
            set { _appVersionOld = value; }
        }

        /// <summary>
        /// Set by reference inside PatchInfoFileParser.ParseAssetBundleInfo whenever the parsed
        /// file has a patch version line.
        /// </summary>
        private uint _patchVersion;
        public uint patchVersion
        {
            get { return _patchVersion; }
            set { _patchVersion = value; }
        }

        /// <summary>
        /// Used with _password as the credentials in DownloadAssetBundleInfoFileAsync. Initialize
        /// resets both.
        /// </summary>
        private string _username = "anonymous";
        public string userName
        {
            get { return _username; }
            set { _username = value; }
        }

        private string _password = string.Empty;
        public string password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Read from config when the object is built. Its scheme prefix decides whether
        /// DownloadAssetBundleInfoFileAsync uses FTP or HTTP.
        /// </summary>
        private readonly string _baseURL = CreaturesConfig._patchServerURL;
        public string baseURL
        {
            get { return _baseURL; }
        }

        private readonly string _patchFolder = "patchfile/";
        private readonly string _connectinfoFolder = "connectinfo/";

        private readonly string _assetBundleInfoDataBaseName = "AssetBundleInfoData";
        public string assetBundleInfoBaseName
        {
            get { return _assetBundleInfoDataBaseName; }
        }

        /// <summary>
        /// Initialize builds this as the base name followed by "Android.info", giving
        /// "AssetBundleInfoDataAndroid.info".
        /// </summary>
        private string _assetBundleInfoDataName = string.Empty;

        /// <summary>
        /// Set by UpdateRemoteURL and passed to the parser as the URL prefix of every bundle, so it
        /// ends with a slash.
        /// </summary>
        private string _bundleTargetURL = string.Empty;

        private string _assetBundleInfoDataLocalPath = string.Empty;
        public string assetBundleInfoDataLocalPath
        {
            get { return _assetBundleInfoDataLocalPath; }
            set { _assetBundleInfoDataLocalPath = value; }
        }

        private string _assetBundleInfoDataURL = string.Empty;
        public string assetBundleInfoDataURL
        {
            get { return _assetBundleInfoDataURL; }
        }

        /// <summary>
        /// Holds only a name and a version: the two values needed to tell whether a bundle changed
        /// between the old and the new info file.
        /// </summary>
        public struct CompareBundleData
        {
            public string       _name;
            public uint         _version;
        }
        /// <summary>
        /// Keyed by bundle name. The parser clears and refills it on each parse of an existing
        /// file.
        /// </summary>
        private Dictionary<string, AssetBundleInfo> _assetBundleInfos = new Dictionary<string, AssetBundleInfo>();
        /// <summary>
        /// Maps an asset name to the name of the bundle holding it. BuildNameInfo rebuilds it after
        /// every parse.
        /// </summary>
        private Dictionary<string, string> _nameInfos = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by bundle name. A bundle name that repeats in the file makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, CompareBundleData> _curCompareDataList = new Dictionary<string, CompareBundleData>();	// 업데이트 전 파일 리스트
        private Dictionary<string, CompareBundleData> _newCompareDataList = new Dictionary<string, CompareBundleData>();	// 업데이트 후 파일 리스트

        private string _downloadStateMessage = string.Empty;
        public string downloadStateMessage
        {
            get { return _downloadStateMessage; }
        }

        public Dictionary<string, AssetBundleInfo> assetBundleInfos
        {
            get { return _assetBundleInfos; }
        }
        public Dictionary<string, string> nameInfos
        {
            get { return _nameInfos; }
        }

        /// <summary>
        /// Receives the result of BuildDownloadList. It is called only when set.
        /// </summary>
        public delegate void PatchDownloadFunc(List<AssetBundleInfo> downloadList);
        public PatchDownloadFunc _patchDownloadFunc;

        public delegate void DownloadFileCallback();
        /// <summary>
        /// Called only when a WebClient download finishes without error.
        /// </summary>
        public DownloadFileCallback _downloadFileCallback;
        private PatchInfoFileParser _parser;

        private float _downloadProgress = 0f;
        public float downloadProgress
        {
            get { return _downloadProgress; }
            set { _downloadProgress = value; }
        }

        private string _currentDownloadingFile = string.Empty;
        public string currentDownloadingFile
        {
            get { return _currentDownloadingFile; }
            set { _currentDownloadingFile = value; }
        }

        private bool _isFailDownloadFile = false;
        public bool isFailDownloadFile
        {
            get { return _isFailDownloadFile; }
            set { _isFailDownloadFile = value; }
        }

        /// <summary>
        /// For example, the local path becomes Application.persistentDataPath +
        /// "/AssetBundleInfoDataAndroid.info". BuildCurentCompareData and the download methods read
        /// and replace the file at this path.
        /// </summary>
        public void Initialize()
        {
            string os = string.Empty;
            os = "Android.info";
            
            StringBuilder strbuilder = new StringBuilder();
            strbuilder.Append(_assetBundleInfoDataBaseName);
            strbuilder.Append(os);
            _assetBundleInfoDataName = strbuilder.ToString();

            StringBuilder infoStrBuilder = new StringBuilder();
            infoStrBuilder.Append(Application.persistentDataPath);
            infoStrBuilder.Append("/");
            infoStrBuilder.Append(_assetBundleInfoDataName);
            _assetBundleInfoDataLocalPath = infoStrBuilder.ToString();

            this._username = "anonymous";
            this._password = string.Empty;

            if (_parser == null)
            {
                _parser = new PatchInfoFileParser();
            }
        }

        /// <summary>
        /// Each parsed bundle info is disposed before both maps are emptied.
        /// </summary>
        ~PatchInfoFile()
        {
            foreach(KeyValuePair<string, AssetBundleInfo> pair in _assetBundleInfos)
            {
                pair.Value.Dispose();
            }
            _assetBundleInfos.Clear();
            _nameInfos.Clear();
        }

        /// <summary>
        /// With connectTarget "dev", the bundle folder becomes base URL + "patchfile/android/dev/",
        /// and the info URL adds "AssetBundleInfoDataAndroid.info" to that. This depends on
        /// Initialize having set the info file name.
        /// </summary>
        public void UpdateRemoteURL(string connectTarget)
        {
            string dir = string.Empty;
            dir = "android/";

            StringBuilder targetStrBuilder = new StringBuilder();
            targetStrBuilder.Append(_baseURL);
            targetStrBuilder.Append(_patchFolder);
            targetStrBuilder.Append(dir);
            targetStrBuilder.Append(connectTarget);     // 패치 서버 타입
            targetStrBuilder.Append("/");
            _bundleTargetURL = targetStrBuilder.ToString();            

            StringBuilder infoDataStrBuilder = new StringBuilder();
            infoDataStrBuilder.Append(_bundleTargetURL);
            infoDataStrBuilder.Append(_assetBundleInfoDataName);
            _assetBundleInfoDataURL = infoDataStrBuilder.ToString();
        }

        /// <summary>
        /// Returns null for an unknown bundle name, so callers must check the result.
        /// </summary>
        public AssetBundleInfo FindAssetBundleInfo(string assetBundleName)
        {
            if (_assetBundleInfos.ContainsKey(assetBundleName) == false)
            {
                return null;
            }

            return _assetBundleInfos[assetBundleName];
        }

        public string FindBundleNameByAssetName(string assetName)
        {
            string name = string.Empty;
            // On a miss, TryGetValue sets name to null, so an unknown asset returns null, not an
            // empty string.
            _nameInfos.TryGetValue(assetName, out name);
            return name;
        }

        /// <summary>
        /// Returns an empty string, not null, when the bundle is unknown.
        /// </summary>
        public string GetAssetBundleUrl(string assetBundleName)
        {
            if (_assetBundleInfos.ContainsKey(assetBundleName) == false)
            {
                return string.Empty;
            }

            return _assetBundleInfos[assetBundleName]._url;
        }

        public void BuildCurentCompareData()
        {
            Util.DebugUI("########## BuildCurentCompareData() : " + _assetBundleInfoDataLocalPath);

            // Cleared before the existence check, so a missing file leaves an empty list.
            // BuildDownloadList then treats every bundle as new.
            _curCompareDataList.Clear();

            // 최초 다운로드
            if( File.Exists(_assetBundleInfoDataLocalPath) == false )
            {
                return;
            }

            using (StreamReader file = File.OpenText(_assetBundleInfoDataLocalPath))
            {
                string name = string.Empty;
                // name and version carry over from block to block, so a block without a version
                // line reuses the previous block's version.
                uint version = 0;

                string line = string.Empty;
                while ((line = file.ReadLine()) != null)
                {
                    LineType lineType = PatchInfoFileParser.ParseLineType(line);
                    switch(lineType)
                    {
                        case LineType.AppVersion:
                            _appVersionOld = PatchInfoFileParser.ReadAppVersion(line);
                            break;
                        case LineType.BundleName:
                            name = PatchInfoFileParser.ReadBundleName(line);
                            break;
                        case LineType.BundleVersion:
                            version = PatchInfoFileParser.ReadBundleVersion(line);
                            break;
                        // A block is recorded only at its end line, using the latest name and
                        // version read.
                        case LineType.BundleEnd:
                            CompareBundleData data = new CompareBundleData();
                            data._name = name;
                            data._version = version;
                            _curCompareDataList.Add(name, data);
                            break;
                    }
                }

                file.Close();
            }
        }
        /// <summary>
        /// 업데이트한 파일의 컴페어 데이터를 생성하기 위해 다운로드 받은 'AssetBundleInfoData.bundle의 정보
        /// </summary>
        /// <param name="assetBundleInfoPath">AssetBundleInfoData.bundle의 경로</param>
        public void BuildNewCompareData(string assetBundleInfoPath)
        {
            Util.DebugUI("########## BuildNewCompareData() : " + assetBundleInfoPath);

            // Unlike the current-data build, this skips the app version and does not check that
            // the file exists, so File.OpenText throws on a missing path.
            _newCompareDataList.Clear();

            using (StreamReader file = File.OpenText(assetBundleInfoPath))
            {
                string name = string.Empty;
                uint version = 0;

                string line = string.Empty;
                while ((line = file.ReadLine()) != null)
                {
                    LineType lineType = PatchInfoFileParser.ParseLineType(line);
                    switch(lineType)
                    {
                        case LineType.BundleName:
                            name = PatchInfoFileParser.ReadBundleName(line);
                            break;
                        case LineType.BundleVersion:
                            version = PatchInfoFileParser.ReadBundleVersion(line);
                            break;
                        case LineType.BundleEnd:
                            CompareBundleData data = new CompareBundleData();
                            data._name = name;
                            data._version = version;
                            _newCompareDataList.Add(name, data);
                            break;
                    }
                }

                file.Close();
            }
        }
        /// <summary>
        /// 다운받아야할 번들 리스트를 갱신. 기존 파일정보와 새 파일정보의 버전을 비교한다.
        /// </summary>
        public List<AssetBundleInfo> BuildDownloadList()
        {
            // Walks the new list. A bundle is added when it is missing from the old list or its
            // version is strictly higher. For example, old 3 and new 4 downloads, while 4 and 4 is
            // skipped. Bundles found only in the old list are ignored.
            List<AssetBundleInfo> downLoadList = new List<AssetBundleInfo>();

            Dictionary<string, CompareBundleData>.Enumerator iterator = _newCompareDataList.GetEnumerator();
            while ( iterator.MoveNext() )
            {
                KeyValuePair<string, CompareBundleData> pair = iterator.Current;
                if (_curCompareDataList.ContainsKey(pair.Key))
                {
                    if (pair.Value._version > _curCompareDataList[pair.Key]._version)
                    {
                        AssetBundleInfo info = null;
                        // Only bundles that exist in _assetBundleInfos are returned, so the new
                        // file must be parsed before this runs.
                        if (_assetBundleInfos.TryGetValue(pair.Key, out info))
                        {
                            downLoadList.Add(info);
                        }
                    }
                }
                else
                {
                    AssetBundleInfo info = null;
                    if (_assetBundleInfos.TryGetValue(pair.Key, out info))
                    {
                        downLoadList.Add(info);
                    }
                }
            }

            return downLoadList;
        }

        /// <summary>
        /// Parses with _bundleTargetURL as the URL prefix. If the file is missing the parser
        /// returns without clearing, so the earlier infos stay, but the name map is still rebuilt
        /// from them.
        /// </summary>
        public void ParsingAssetBundleInfo(string filePath)
        {
            if (_parser == null)
            {
                _parser = new PatchInfoFileParser();
            }
            PatchInfoFileParser.ParseAssetBundleInfo(filePath, _bundleTargetURL, ref _appVersion, ref _patchVersion, _assetBundleInfos);
            BuildNameInfo();
        }

        /// <summary>
        /// Like the other overload, but takes the remote prefix from the caller and returns the
        /// patch version the parse left in _patchVersion.
        /// </summary>
        public uint ParsingAssetBundleInfo(string assetBundleInfoDataLocalPath, string remotePath)
        {
            if (_parser == null)
            {
                _parser = new PatchInfoFileParser();
            }
            PatchInfoFileParser.ParseAssetBundleInfo(assetBundleInfoDataLocalPath, remotePath, ref _appVersion, ref _patchVersion, _assetBundleInfos);
            BuildNameInfo();
            return _patchVersion;
        }

        /// <summary>
        /// Clears and rebuilds from all bundles. When two bundles hold the same asset name, the
        /// bundle enumerated first keeps it.
        /// </summary>
        public void BuildNameInfo()
        {
            _nameInfos.Clear();
            foreach(KeyValuePair<string, AssetBundleInfo> pair in _assetBundleInfos)
            {
                foreach (string name in pair.Value._assetNames)
                {
                    if(_nameInfos.ContainsKey(name) == true )
                    {
                        // 에셋이름이 같은 파일은 이름 정보에 추가하지 않는다.
                        continue;
                    }
                    _nameInfos.Add(name, pair.Value._bundleName);
                }
            }
        }

        /// <summary>
        /// Works through the whole sequence in this call: it blocks on GetResponse and the read
        /// loop. It returns false only when a WebException is caught, and the error text is left in
        /// downloadStateMessage.
        /// </summary>
        public bool DownloadAssetBundleInfoFileAsync()
        {
            Util.DebugUI("########## DownloadAssetBundleInfoFileAsync()");
            BuildCurentCompareData();

            // The old file is deleted first because the FileMode.CreateNew open below throws when
            // the file already exists. Its versions were captured just above.
            File.Delete(_assetBundleInfoDataLocalPath);

            _downloadStateMessage = "check patch";
            _currentDownloadingFile = _assetBundleInfoDataBaseName;
            _downloadProgress = 0f;


            int count = 0;
            try
            {
                DownloadMode mode = DownloadMode.Http;
                string[] parsedURL = _baseURL.Split(':');
                if ( parsedURL.Length > 0 && parsedURL[0].Contains("ftp") == true )
                {
                    mode = DownloadMode.Ftp;
                }
                                
                WebRequest request = WebRequest.Create(_assetBundleInfoDataURL);
                switch (mode)
                {
                    case DownloadMode.Ftp:
                        request.Method = WebRequestMethods.Ftp.DownloadFile;
                        break;
                    case DownloadMode.Http:
                        request.Method = "GET";
                        break;
                }
                request.Credentials = new NetworkCredential(_username, _password);
                WebResponse response = request.GetResponse();
                System.IO.Stream reader = response.GetResponseStream();

                BinaryWriter fileStream = new BinaryWriter(File.Open(_assetBundleInfoDataLocalPath, FileMode.CreateNew));

                int length;
                byte[] buffer = new byte[1024];
                // Copies in 1024-byte chunks until Read returns 0, which marks the end of the
                // response stream.
                while (true)
                {
                    length = reader.Read(buffer, 0, buffer.Length);
                    count += length;
                    if (length == 0)
                        break;
                    fileStream.Write(buffer, 0, length);
                }
                fileStream.Close();
                reader.Close();
                response.Close();
            }
            catch (WebException we)
            {
                // Returns before parsing, so _assetBundleInfos and the new compare list keep their
                // previous contents.
                _downloadStateMessage = we.Message;
                return false;
            }

            _downloadStateMessage = "AssetBundleInfoData download complete";

            // Parsing has to come before BuildDownloadList, which looks up its results in the
            // freshly filled _assetBundleInfos.
            ParsingAssetBundleInfo(_assetBundleInfoDataLocalPath);
            BuildNewCompareData(_assetBundleInfoDataLocalPath);


            // 갱신할 파일 리스트 구하기
            if (_patchDownloadFunc != null)
            {
                List<AssetBundleInfo> downloadList = BuildDownloadList();
                _patchDownloadFunc(downloadList);
            }

            return true;
        }

        /// <summary>
        /// Prepares the same way as the synchronous download, but only starts a WebClient transfer.
        /// The result arrives through OnCompletedDownload, and parsing and building the download
        /// list are not done here.
        /// </summary>
        public void DownloadPatchInfoFile()
        {
            BuildCurentCompareData();

            File.Delete(_assetBundleInfoDataLocalPath);

            _downloadStateMessage = "check patch";
            _currentDownloadingFile = _assetBundleInfoDataBaseName;
            _downloadProgress = 0f;

            DownloadFileAsynchronous(_assetBundleInfoDataURL, _assetBundleInfoDataLocalPath);
            
        }

        public void DownloadConnectInfoFile()
        {
            _downloadStateMessage = "check patch";
            // The displayed file name stays the info-file base name even though the connect info
            // file is the one being fetched.
            _currentDownloadingFile = _assetBundleInfoDataBaseName;
            _downloadProgress = 0f;

            DownloadFileAsynchronous(GetConectInfoRemoteURL(), GetConnectInfoLocalPath());
        }

        /// <summary>
        /// Creates a new WebClient for each call. The catch blocks only see errors raised while the
        /// transfer starts. Later failures arrive in OnCompletedDownload.
        /// </summary>
        public void DownloadFileAsynchronous(string url, string localPath)
        {
            WebClient client = new WebClient();
            client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(OnCompletedDownload);
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged);

            try
            {
                client.DownloadFileAsync(new System.Uri(url), localPath);
            }
            catch (WebException we)
            {
                _downloadStateMessage = we.Message;
                _isFailDownloadFile = true;
            }
            catch (System.Exception e)
            {
                _downloadStateMessage = e.Message;
                _isFailDownloadFile = true;
            }
        }

        void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            double receiveBytes = double.Parse(e.BytesReceived.ToString());
            double totalBytes = double.Parse(e.TotalBytesToReceive.ToString());
            // Gives a percentage from 0 to 100. For example, 512 of 2048 bytes received gives 25.
            _downloadProgress = (float)((receiveBytes / totalBytes) * 100);
        }

        void OnCompletedDownload(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // On error the fail flag is set and the callback is skipped. A later successful
            // download does not reset the flag.
            if (e.Error != null)
            {
                _downloadStateMessage = e.Error.Message;
                _isFailDownloadFile = true;
                return;
            }
            _downloadStateMessage = "download is complete";

            if (_downloadFileCallback != null)
            {
                _downloadFileCallback();
            }
        }

        /// <summary>
        /// Builds the URL from the base URL, the "connectinfo/" folder, the platform folder, the
        /// app version name from config, and the file name "connectinfo.txt".
        /// </summary>
        public string GetConectInfoRemoteURL()
        {
            string os = string.Empty;
            os = "android/";

            StringBuilder targetStrBuilder = new StringBuilder();
            targetStrBuilder.Append(_baseURL);
            targetStrBuilder.Append(_connectinfoFolder);
            targetStrBuilder.Append(os);
            targetStrBuilder.Append("/");
            targetStrBuilder.Append(CreaturesConfig._appVersionName);     // 접속 서버 타입
            targetStrBuilder.Append("/");
            targetStrBuilder.Append("connectinfo.txt");
            return targetStrBuilder.ToString();
        }

        /// <summary>
        /// The file is stored directly under persistentDataPath, so each new download writes to the
        /// same path.
        /// </summary>
        public string GetConnectInfoLocalPath()
        {
            StringBuilder targetStrBuilder = new StringBuilder();
            targetStrBuilder.Append(Application.persistentDataPath);
            targetStrBuilder.Append("/");
            targetStrBuilder.Append("connectinfo.txt");
            return targetStrBuilder.ToString();
        }
    }
}
