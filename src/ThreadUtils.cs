/*
 * Finds files under "//sdcard/" whose names end with a given extension and passes the matches to
 * the static m_sfCallback, which must be set first. The search runs either on the caller's thread
 * or on a new low-priority thread. It reads the extension from a static field, so a second search
 * is refused while a started thread is still alive. GetFiles walks the tree breadth-first with a
 * queue.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Outcome of a search: whether an exception other than an access denial occurred, and its message.
/// </summary>
public class ErrorResult
{
    public bool didErrorOccur = false;
    public string errorString = string.Empty;
}

public static class Utils
{

    public delegate void MatchFileCallback(List<string> matchingFiles, bool didExceptionOccur, string errorString);
    public static string m_sExtension;
    public static Thread m_sThread;
    public static MatchFileCallback m_sfCallback;
    private static readonly System.Object thisLock = new System.Object();

    public static void GetFilesFromRoot(string extension, bool shouldThread = false)
    {
        if(m_sThread != null && m_sThread.IsAlive)
        {
            // Refuses to start while an earlier threaded search is alive, because both would share
            // m_sExtension and the callback.
            throw new InvalidDataException();
        }

        m_sExtension = extension;

        if (shouldThread)
        {
            m_sThread = CreateThread(_GetFilesFromRoot);
        }
        else
        {
            _GetFilesFromRoot();
        }
    }

    public static void _GetFilesFromRoot()
    {
        List<string> filesList = new List<string>();

        string startDir;

        startDir = "//sdcard/";

        lock (thisLock)
        {
        }

        ErrorResult errors = GetFiles(startDir, filesList, m_sExtension);
        // Runs on whichever thread did the search, so with threading on, the handler runs off the
        // Unity main thread.
        m_sfCallback(filesList, errors.didErrorOccur, errors.errorString);
    }

    static ErrorResult GetFiles(string startPath, List<string> fileList, string extension)
    {
        Queue<string> directoriesToCheck = new Queue<string>();
        ErrorResult errorResult = new ErrorResult();

        directoriesToCheck.Enqueue(startPath);

        while (directoriesToCheck.Count != 0)
        {
            string curDir = directoriesToCheck.Dequeue();

            try
            {
                // Subdirectories are queued before files are matched; a directory that throws is
                // skipped together with everything below it.
                string[] curDirs = Directory.GetDirectories(curDir);

                foreach (string s in curDirs)
                {
                    directoriesToCheck.Enqueue(s);
                }

                string[] curFiles = Directory.GetFiles(curDir);

                foreach (string s in curFiles)
                {
                    // EndsWith is case-sensitive, so ".EPUB" does not match ".epub".
                    if (s.EndsWith(extension)) fileList.Add(s);
                    
                }
            }
            catch (System.UnauthorizedAccessException)
            {
                // Unreadable directories are skipped without marking the result as failed.
                Debug.Log("UnauthorizedAccessException");
            }
            catch(System.Exception exception)
            {
                // A later error overwrites an earlier message, so only the last one is returned.
                errorResult.didErrorOccur = true;
                errorResult.errorString = exception.Message;
                Debug.Log("Exception occurred while searching for epubs");
            }

        }


        return errorResult;
    }

    public static Thread CreateThread(ThreadStart vthreadFunc)
    {
            // Start self thread
            Thread getFilesThread = new Thread(vthreadFunc);

        getFilesThread.SetApartmentState(ApartmentState.MTA);
        getFilesThread.Priority = System.Threading.ThreadPriority.Lowest;

        getFilesThread.Start();

        return getFilesThread;

    }
}
