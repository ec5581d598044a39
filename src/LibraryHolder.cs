/*
 * One page of up to two library entries. Each non-null data gets its own instance, placed under
 * "LibraryPanel0" or "LibraryPanel1" and wired to the given handlers, while a null data leaves
 * that panel empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class LibraryHolder : MonoBehaviour
{
    public LibraryItem LibraryPrefab;

    /// <summary>
    /// Each stays null when its matching data is null.
    /// </summary>
    LibraryItem library0;
    LibraryItem library1;

    // Use this for initialization
    void Start()
    {

    }

    public void AddLibraries(LibraryItemData libraryData0, LibraryItemData libraryData1, LibraryItemClickHandler clickHandler, DeleteLibraryClickHandler deleteHandler)
    {
        if (libraryData0 != null)
        {
            library0 = Instantiate(LibraryPrefab);
            library0.InitObjects();
            library0.transform.SetParent(transform.Find("LibraryPanel0"), false);
            library0.SetLibraryData(libraryData0);
            library0.AddCallbacks(clickHandler, deleteHandler);
        }
        if (libraryData1 != null)
        {
            library1 = Instantiate(LibraryPrefab);
            library1.InitObjects();
            library1.transform.SetParent(transform.Find("LibraryPanel1"), false);
            library1.SetLibraryData(libraryData1);
            library1.AddCallbacks(clickHandler, deleteHandler);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
