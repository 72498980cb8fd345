/*
 * Loads avatar sprites by URL and reports each one through OnFinsh, passing the URL and the
 * sprite. Load builds a placeholder sprite on first use and answers at once with it, or from the
 * headDic cache. Otherwise Load starts the OnLoad coroutine on the supplied MonoBehaviour. OnLoad
 * reads a cached file under persistentDataPath/HeadImage when one exists; if not, it downloads
 * with WWW, scales the image to 256 by 256, saves it and caches it. loadDic marks URLs in flight,
 * so a repeat Load does not start a second download.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace PrireLor.UI
{
    public class HeadTool
    {
        private MonoBehaviour mono;
        private string filePath;
        private Sprite defaultHead;
        private int _w = 256;
        private int _h = 256;

        /// <summary>
        /// Every result, whether placeholder, cached or loaded, comes through this single callback,
        /// so listeners must match on the URL argument.
        /// </summary>
        public Action<string, Sprite> OnFinsh;

        public HeadTool(MonoBehaviour mono)
        {
            this.mono = mono;
        }

        ~HeadTool()
        {
            mono = null;
            OnFinsh = null;
            headDic = null;
            loadDic = null;
        }

        public void Load(string url)
        {
            if (filePath == null)
            {
                filePath = Application.persistentDataPath + "/HeadImage/";
            }

            if (defaultHead == null)
            {
                Texture2D texture = new Texture2D(_w, _h);
                for (int i = 0; i < texture.width; i++)
                {
                    for (int j = 0; j < texture.height; j++)
                    {
                        // Integer division makes i / 8 zero only for i below 8. The placeholder
                        // therefore has an 8 pixel green band along its left and bottom edges and
                        // is white elsewhere.
                        if ((i / 8 == 0 || j / 8 == 0))
                        {
                            texture.SetPixel(i, j, Color.green);
                        }
                        else
                        {
                            texture.SetPixel(i, j, Color.white);
                        }
                    }
                }

                texture.Apply();
                defaultHead = Sprite.Create(texture, new Rect(0, 0, _w, _h), Vector2.one * 0.5f);
            }

            if (url.Contains("http://") == false)
            {
                if (OnFinsh != null) OnFinsh(url, defaultHead);
                //over
                return;
            }

            if (headDic.ContainsKey(url))
            {
                if (OnFinsh != null) OnFinsh(url, headDic[url]);
                //over
                return;
            }

            // A URL that is already loading returns here with no callback. The running OnLoad
            // raises OnFinsh for it when it ends.
            if (loadDic.ContainsKey(url))
            {
                return;
            }

            mono.StartCoroutine(OnLoad(url));
        }

        public void ClearAll()
        {
            headDic.Clear();
            loadDic.Clear();
            GC.Collect();
        }

        Dictionary<string, Sprite> headDic = new Dictionary<string, Sprite>();
        Dictionary<string, bool> loadDic = new Dictionary<string, bool>();
        IEnumerator OnLoad(string url)
        {
            // Trim strips invalid file name and path characters only at the ends of the string.
            // The result is used both as the download address and as the base of the cache file
            // name.
            string urlPath = url.Trim(Path.GetInvalidFileNameChars());
            urlPath = urlPath.Trim(Path.GetInvalidPathChars());

            string name = urlPath.Replace("http://", "").Replace(":", ".");
            string path = filePath + name;

            // A path that resolves outside filePath is neither read from nor written to disk. The
            // image is still downloaded and cached in memory.
            bool inFolder = IsInFolder(path);
            bool fileExists = inFolder && File.Exists(path);

            loadDic[url] = true;

            Sprite sprite;
            if (fileExists)
            {
                //文件已经存在
                using (FileStream fs = File.Open(path, FileMode.Open))
                {
                    byte[] bs = new byte[fs.Length];
                    fs.Read(bs, 0, bs.Length);

                    Texture2D t = new Texture2D(_w, _h);
                    t.LoadImage(bs);
                    fs.Dispose();

                    sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.one * 0.5f);
                }

                yield return null;
            }
            else
            {
                WWW www = new WWW(urlPath);
                yield return www;

                // On a failed download or a reply that is not an image, the URL is cleared from
                // loadDic so a later Load can retry, and the caller gets the placeholder.
                if (www.error != null)
                {
                    XDebug.LogError(string.Format("{0} download erro:{1}", www.url, www.error));
                    loadDic.Remove(url);
                    www.Dispose();
                    if (OnFinsh != null) OnFinsh(url, defaultHead);
                    yield break;
                }

                Texture2D t = www.texture;
                if (t == null)
                {
                    XDebug.LogError(string.Format("{0} is not texture", www.url));
                    loadDic.Remove(url);
                    www.Dispose();
                    if (OnFinsh != null) OnFinsh(url, defaultHead);
                    yield break;
                }

                if (t.width != _w || t.height != _h)
                {
                    t = CommonTool.ScaleTexure(t, _w, _h);
                }

                yield return null;
                if (inFolder)
                {
                    // The saved encoding follows the file extension: JPG for ".jpg" and PNG for
                    // anything else.
                    if (Path.GetExtension(path) == ".jpg")
                    {
                        Save(t.EncodeToJPG(), path);
                    }
                    else
                    {
                        Save(t.EncodeToPNG(), path);
                    }
                }

                www.Dispose();
                yield return null;

                sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.one * 0.5f);
            }

            headDic[url] = sprite;
            loadDic.Remove(url);
            if (OnFinsh != null) OnFinsh(url, sprite);
        }

        /// <summary>
        /// Resolves both paths to absolute form and requires the target to start with the cache
        /// root plus a separator, so "../" segments that climb out of HeadImage fail. Any exception
        /// from GetFullPath also counts as outside.
        /// </summary>
        private bool IsInFolder(string path)
        {
            try
            {
                string root = Path.GetFullPath(filePath);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                string full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the folder tree if needed, then writes the bytes with FileMode.CreateNew, which
        /// throws if the file already exists.
        /// </summary>
        private void Save(byte[] data, string path)
        {
            string dir = Path.GetDirectoryName(path);
            if (Directory.Exists(dir) == false)
            {
                Directory.CreateDirectory(dir);
            }

            FileStream file = new FileStream(path, FileMode.CreateNew);

            file.Write(data, 0, data.Length);

            file.Flush();
            file.Close();
        }
    }
}
