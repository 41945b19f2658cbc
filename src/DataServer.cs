/*
 * Sends and fetches a per-user byte blob from a remote data server over HTTP POST, using Unity
 * coroutines. Each request body is a UTF-8 header made of a one-letter prefix, "ig", the user and
 * "#". On upload, a two-hex-digit checksum and the data follow the header, and the whole stream is
 * XORed with the repeating Shuffles key and Base64-encoded. Callers start a transfer through
 * SetGameData or GetGameData, which need a MonoBehaviour to host the coroutine, and learn the
 * outcome only through the callback. Downloads are XOR-decoded the same way and are accepted only
 * when they begin with the expected header carrying a matching checksum.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DataServer
{
    /// <summary>
    /// The port and primary URL are read from environment variables on every access, falling back
    /// to the defaults when unset; _Url2 is fixed and is chosen when use_second is true.
    /// </summary>
    static String _Port => Environment.GetEnvironmentVariable("IG_DATA_SERVER_PORT") ?? "8001";
    static String _Url => Environment.GetEnvironmentVariable("IG_DATA_SERVER") ?? "http://gamedata.example/node2/";
    static String _Url2 = "https://gamedata.example/node2/";
    // placeholder key, must match the key used by the server
    static int[] Shuffles = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
    //--------------------------------------------------------------------
    #region Data Server Connections
    // the server's port goes after its host, before the path
    static String WithPort(String url)
    {
        // Replaces any port already in the URL, so a URL for host with path /node2/ becomes
        // host:8001/node2/ with the default port; int.Parse throws if the port variable is not
        // numeric.
        return new UriBuilder(url) { Port = int.Parse(_Port) }.Uri.ToString();
    }
    //---------------------------------------------------------------------------
    public static void SetGameData(MonoBehaviour controller, string user, byte[] data, bool use_second, Action<bool> OnSubmitted)
    {
        // Invalid input reports false at once, without starting a coroutine.
        if (String.IsNullOrEmpty(user) || data == null)
        {
            if (OnSubmitted != null)
                OnSubmitted(false);
            return;
        }
        controller.StartCoroutine(SubmitDataToServer(user, data, use_second, OnSubmitted));
    }
    private static IEnumerator SubmitDataToServer(string user, byte[] data, bool use_second, Action<bool> OnSubmitted)
    {
        StringBuilder sb = new StringBuilder("s");
        sb.Append("ig");
        sb.Append(user);
        sb.Append("#");
        sb.Append(GetChecksum(data));

        byte[] head = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
        // Header and data are XORed as one stream, so the key position carries over from one to
        // the other: with a 9-byte header, data byte 0 is XORed with Shuffles[1].
        byte[] bytes = EncryptData(head, data);

        string base64 = Convert.ToBase64String(bytes);

        UnityWebRequest www;
        if (use_second == false)
            www = UnityWebRequest.Post(WithPort(_Url), base64);
        else
            www = UnityWebRequest.Post(WithPort(_Url2), base64);

        yield return www.Send();
        Debug.Log("www.responseCode = " + www.responseCode);

        // Only a network failure is logged with its error; any status other than 200 also reports
        // false.
        if (www.isNetworkError)
        {
            Debug.Log("Network error: " + www.error);
            if (OnSubmitted != null)
                OnSubmitted(false);
            yield break;
        }
        else if (www.responseCode == 200)
        {
            if (OnSubmitted != null)
                OnSubmitted(true);
        }
        else
        {
            if (OnSubmitted != null)
                OnSubmitted(false);
        }
    }
    //------------------------------------------------------------------------------------
    static byte[] EncryptData(byte[] bytes)
    {
        // XOR with a repeating key is its own inverse, so this both encodes requests and decodes
        // responses.
        int n = bytes.Length;
        byte[] output = new byte[n];
        int pos = 0;
        for (int i = 0; i < n; i++)
        {
            output[i] = (byte)(bytes[i] ^ Shuffles[pos]);
            pos++;
            if (pos >= Shuffles.Length)
                pos = 0;
        }
        return output;
    }
    //------------------------------------------------------------------------------------
    static byte[] EncryptData(byte[] bytes1, byte[] bytes2)
    {
        int n = bytes1.Length + bytes2.Length;
        byte[] output = new byte[n];
        int pos = 0;
        int cnt = 0;
        for (int i = 0; i < bytes1.Length; i++)
        {
            output[cnt++] = (byte)(bytes1[i] ^ Shuffles[pos]);
            pos++;
            if (pos >= Shuffles.Length)
                pos = 0;
        }
        for (int i = 0; i < bytes2.Length; i++)
        {
            output[cnt++] = (byte)(bytes2[i] ^ Shuffles[pos]);
            pos++;
            if (pos >= Shuffles.Length)
                pos = 0;
        }
        return output;
    }

    //------------------------------------------------------------------------------------
    // calculate the total of all the bytes in the byte array
    // and then convert to single byte checksum
    // use offset to start at not zero data position
    //------------------------------------------------------------------------------------
    public static String GetChecksum(byte[] bytes, int offset = 0)
    {
        // The sum wraps within a byte, so 0xF0 + 0x20 = 0x110 keeps 0x10 and formats as "10"; the
        // result is always two uppercase hex digits.
        int n = bytes.Length - offset;
        byte checksum = 0;
        int cnt = offset;
        for (int i = 0; i < n; i++)
        {
            checksum += bytes[cnt++];
        }
        return String.Format("{0:X02}", checksum);
    }
    //------------------------------------------------------------------------------------
    public static void GetGameData(MonoBehaviour controller, string user, bool use_second, Action<byte[], int> OnRetrieved)
    {
        controller.StartCoroutine(GetDataFromServer(user, use_second, OnRetrieved));
    }

    private static IEnumerator GetDataFromServer(string user, bool use_second, Action<byte[], int> OnRetrieved)
    {
        // Unlike SetGameData, the empty-user check happens inside the coroutine.
        if (String.IsNullOrEmpty(user))
        {
            if (OnRetrieved != null)
                OnRetrieved(null, 0);
            yield break;
        }

        StringBuilder sb = new StringBuilder("g");
        sb.Append("ig");
        sb.Append(user);
        sb.Append("#");

        byte[] bytes = EncryptData(System.Text.Encoding.UTF8.GetBytes(sb.ToString()));
        string base64 = Convert.ToBase64String(bytes);

        UnityWebRequest www;
        if (use_second == false)
            www = UnityWebRequest.Post(WithPort(_Url), base64);
        else
            www = UnityWebRequest.Post(WithPort(_Url2), base64);

        yield return www.Send();

        if (www.isNetworkError)
        {
            Debug.Log(www.error);
            if (OnRetrieved != null)
                OnRetrieved(null, 0);
            yield break;
        }
        else if (www.responseCode == 200)
        {
            if (OnRetrieved != null)
            {
                FacebookManager fbm = Archon.Instance.FacebookManager;
                // The response text is URL-unescaped, Base64-decoded and then XOR-decoded with the
                // key starting from position 0.
                String str = WWW.UnEscapeURL(www.downloadHandler.text);
                byte[] bytes1 = System.Convert.FromBase64String(str);

                byte[] output = EncryptData(bytes1);

                // create the header
                sb = new StringBuilder("s");
                sb.Append("ig");
                sb.Append(fbm.GetUserID());
                sb.Append("#FF");
                // This first header only fixes the header length; because the checksum is always
                // two hex digits, "FF" has the same width as the real value.
                byte[] encrypting_header = System.Text.Encoding.UTF8.GetBytes(sb.ToString());

                sb = new StringBuilder("s");
                sb.Append("ig");
                sb.Append(fbm.GetUserID());
                sb.Append("#");
                // The checksum covers only the decoded bytes after the header, that is, the
                // payload.
                sb.Append(GetChecksum(output, encrypting_header.Length));
                encrypting_header = System.Text.Encoding.UTF8.GetBytes(sb.ToString());

                // Every header byte must match the start of the decoded output; a response that is
                // too short or differs anywhere reports null.
                for (int i = 0; i < sb.Length; i++)
                {
                    if (i >= output.Length || encrypting_header[i] != output[i])
                    {
                        if (OnRetrieved != null)
                            OnRetrieved(null, 0);
                        yield break;
                    }
                }
                // The header length is passed along so the caller can find where the payload
                // starts inside output.
                OnRetrieved(output, encrypting_header.Length);
            }
        }
        else
        {
            Debug.Log("Get data error response code:" + www.responseCode);
            if (OnRetrieved != null)
                OnRetrieved(null, 0);
        }
    }
    #endregion Data Server Connections
}
