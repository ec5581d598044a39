/*
 * Places up to four book items into fixed slots. AddBooks clones bookPrefab once for each non-null
 * data argument, runs its setup, parents it under the child panel of the same index, gives it the
 * data and attaches the shared click callback. A null argument leaves that slot's field as it was,
 * so an item created by an earlier call stays referenced there.
 */
using UnityEngine;

public class BookHolder : MonoBehaviour {

    public BookItem bookPrefab;

    /// <summary>
    /// One field per slot; slot n is placed under the child named BookPanel followed by n.
    /// </summary>
    BookItem book0;
    BookItem book1;
    BookItem book2;
    BookItem book3;

    Animator animator;

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
    }

    public void AddBooks(BookItemData bookData0, BookItemData bookData1, BookItemData bookData2, BookItemData bookData3, ButtonClickHandler callback)
    {
        if (bookData0 != null)
        {
            book0 = Instantiate(bookPrefab);
            book0.InitObjects();
            // Passing false keeps the prefab's local position and scale instead of preserving its
            // world placement under the new parent.
            book0.transform.SetParent(transform.Find("BookPanel0"), false);
            book0.setBookData(bookData0);
            book0.AddCallback(callback);
            
        }
        if (bookData1 != null)
        {
            book1 = Instantiate(bookPrefab);
            book1.InitObjects();
            book1.transform.SetParent(transform.Find("BookPanel1"), false);
            book1.setBookData(bookData1);
            book1.AddCallback(callback);
        }
        if (bookData2 != null)
        {
            book2 = Instantiate(bookPrefab);
            book2.InitObjects();
            book2.transform.SetParent(transform.Find("BookPanel2"), false);
            book2.setBookData(bookData2);
            book2.AddCallback(callback);
        }
        if (bookData3 != null)
        {
            book3 = Instantiate(bookPrefab);
            book3.InitObjects();
            book3.transform.SetParent(transform.Find("BookPanel3"), false);
            book3.setBookData(bookData3);
            book3.AddCallback(callback);
        }
    }

    
    // Update is called once per frame
    void Update () {
    }
}
