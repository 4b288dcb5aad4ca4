/*
 * At startup, reads a version text file from the download site and shows one of three panels
 * depending on how the local version compares. Awake first removes the local download folder left
 * by an earlier update, then starts the check coroutine. On request, the download coroutine saves
 * an installer to that folder and starts it. Unless developerMode is set, it then deletes the
 * running build's executable, player library, runtime folder and data folder from the install
 * directory.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Version : MonoBehaviour
{

    public GameObject CheckVersion;

    public GameObject DownloadNewVersion;

    public GameObject DownloadNewVersionOld;

    public UI ui;

    public string DownloadSite = "https://downloads.example/FiBOT/";
    private bool developerMode = false;

    private void Awake()
    {
        // Clearing the folder here removes any installer from an earlier update run before a new
        // check begins.
        if (Directory.Exists(@"C:/FiBOT"))
        {
            Directory.Delete(@"C:/FiBOT", true);
        }
        StartCoroutine(TestApplicationVersion());
    }

    private IEnumerator TestApplicationVersion()
    {
        string html = "";
        using (WebClient wc = new WebClient())
        {
            bool internet = false;

            try
            {
                // записываем "заголовок" пользовательского агента в строку из заголовков пользовательского агента
                wc.Headers.Add(HttpRequestHeader.UserAgent, ".NET Application"); //создаём заголовок  пользовательского агента

                html = wc.DownloadString(DownloadSite + "version.txt");
                internet = true;
            }
            catch { }
            // DownloadString blocks, so this yield only gives one frame back after the request;
            // html stays empty if the request threw.
            yield return html;
            if (internet == true)
            {
                // Only the single character right after the 14-character marker is read, e.g. a
                // marker followed by 3 gives '3', which is compared with Application.version as a
                // string.
                int index = html.IndexOf("FiBOT_Version:");
                Debug.Log(html[index+14]);
                if (Application.version == Convert.ToString(html[index + 14]))
                {
                    Debug.Log("Newest version!");
                    CheckVersion.SetActive(true);
                }
                else if (Convert.ToInt32(Convert.ToString(html[index + 14])) <= Convert.ToInt32(Application.version) - 1)
                {
                    // Reached when the server digit is at least one below the local version as
                    // integers, e.g. server 2 with local 3.
                    Debug.Log("Old version!");
                    CheckVersion.SetActive(false);
                    DownloadNewVersion.SetActive(true);
                }
                else
                {
                    // Any other mismatch, such as server 4 with local 3, lands here.
                    Debug.Log("Too old version!");
                    CheckVersion.SetActive(false);
                    DownloadNewVersionOld.SetActive(true);
                }



            }
            else
            {
                Debug.Log("Сan't check the version!");
            }
        }
    }

    public void DownloadNewApplicationVersion()
    {
        StartCoroutine(DownloadNewApplicationVersionCor());
    }


    private IEnumerator DownloadNewApplicationVersionCor()
    {
        WebClient client = new WebClient();
        bool download = false;

        try
        {
            using (client = new WebClient())
            {
                // записываем "заголовок" пользовательского агента в строку из заголовков пользовательского агента
                client.Headers.Add(HttpRequestHeader.UserAgent, ".NET Application"); //создаём заголовок  пользовательского агента
            }
            download = true;

        }
        catch { }

        // The download flag is set once the header setup finishes without throwing; the file
        // transfer itself happens below.
        yield return client;

        if (download == true)
        {
            if (Directory.Exists(@"C:/FiBOT") == false)
            {
                Directory.CreateDirectory(@"C:/FiBOT");
            }
            // DownloadFile blocks until the installer is written, so the process start below sees
            // the complete file.
            client.DownloadFile(DownloadSite + "FiBot%20Setup.exe", "C:/FiBOT/FiBOTSetup.exe");

            yield return client;

            Process.Start(@"C:/FiBOT/FiBOTSetup.exe");

            Debug.Log(Application.dataPath);
            // The clipboard gets the data path here, and later YES or NO depending on whether the
            // crash handler file existed.
            GUIUtility.systemCopyBuffer = Application.dataPath;
            Debug.Log("no Unity editor");
            if (!developerMode)
            {
                Debug.Log(Application.dataPath);
                // Each path is built from the parent of the data folder, which is the directory
                // holding the running executable, and each deletion first checks that the target
                // exists.
                if (File.Exists(Directory.GetParent(Application.dataPath).FullName + "/UnityCrashHandler64.exe"))
                {
                    File.Delete(Directory.GetParent(Application.dataPath).FullName + "/UnityCrashHandler64.exe");
                    GUIUtility.systemCopyBuffer = "YES";
                }
                else { GUIUtility.systemCopyBuffer = "NO"; }
                if (File.Exists(Directory.GetParent(Application.dataPath).FullName + "/FiBOT.exe"))
                {
                    File.Delete(Directory.GetParent(Application.dataPath).FullName + "/FiBOT.exe");
                }

                if (Directory.Exists(Directory.GetParent(Application.dataPath).FullName + "/MonoBleedingEdge"))
                {
                    Directory.Delete(Directory.GetParent(Application.dataPath).FullName + "/MonoBleedingEdge", true);
                }

                if (File.Exists(Directory.GetParent(Application.dataPath).FullName + "/UnityPlayer.dll"))
                {
                    File.Delete(Directory.GetParent(Application.dataPath).FullName + "/UnityPlayer.dll");
                }

                if (Directory.Exists(Directory.GetParent(Application.dataPath).FullName + "/FiBOT_Data"))
                {
                    Directory.Delete(Directory.GetParent(Application.dataPath).FullName + "/FiBOT_Data", true);
                }
            }

            Debug.Log("Download finish");
        }
        else
        {
            Debug.Log("Сan't download new version!");
        }
    }
}
