/*
 * Opens app windows and keeps one taskbar entry per window, in two parallel lists where the same
 * index holds a window and its task. CreateWindow instantiates the app's window under the canvas
 * and a task button under the task manager. DeleteWindow, called by WindowScript on close, removes
 * the pair and lays out the remaining buttons again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowController : MonoBehaviour
{
    [SerializeField] private Transform taskPrefab;
    [SerializeField] private Transform canvas;
    [SerializeField] private Transform taskManager;

    private List<Transform> windows = new List<Transform>();
    private List<Transform> tasks = new List<Transform>();

    public void CreateWindow(GameObject app)
    {
        AppScript appScript = app.GetComponent<AppScript>();

        // An app has at most one window. Unity compares a destroyed window as equal to null, so
        // the app can open again after its window closes.
        if (appScript.createdWindow == null)
        {
            var win = Instantiate(appScript.window, canvas);

            win.gameObject.TryGetComponent(out WindowContentControl contentController);

            if (contentController != null)
            {
                contentController.OnWindowCreateOrMaximaze();
            }

            appScript.createdWindow = win;
            windows.Add(win);

            var task = Instantiate(taskPrefab, taskManager);
            tasks.Add(task);

            task.gameObject.GetComponent<Image>().sprite = app.GetComponent<Image>().sprite;
            task.gameObject.GetComponent<Task>().SetWindow(win);

            // Uses the count after adding, so the first task sits at x 45 and the second at 70,
            // matching the 45 + 25 * i layout in DeleteWindow.
            task.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(20 + 25 * tasks.Count, 0);
        }
    }

    public void SetWindowsUnactive()
    {
        foreach (var win in windows)
        {
            win.gameObject.TryGetComponent(out WindowContentControl contentController);
            if (contentController != null)
            {
                contentController.OnWindowSetsUnactive();
            }
        }
    }

    public void DeleteWindow(Transform window)
    {
        if (window != null)
        {
            int index = windows.IndexOf(window);

            windows.RemoveAt(index);

            // The task at the window's index is that window's entry, because both lists are
            // appended together.
            Transform task = tasks[index]; 
            tasks.Remove(task);

            Destroy(task.gameObject);

            // Packs the remaining tasks back to 25 apart, starting at 45.
            for (int i =  0; i < tasks.Count; i++)
            {
                tasks[i].gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(45 + 25 * i, 0); 
            }
        }
    }
}
