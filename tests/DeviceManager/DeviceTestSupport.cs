using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using JVDeviceManager;

namespace Solnolia.Tests.DeviceManager
{
  /// <summary>
  /// The device the tests work on: one temporary folder for the whole run (JV_DEVICE_ROOT, read by the
  /// program and by the coredll and JVSystem stand-ins), refilled with the device's own files.
  /// </summary>
  static class Device
  {
    public static readonly string Root = Create();

    static string Create()
    {
      string root = Path.Combine(Path.GetTempPath(), "jvdevice-" + Guid.NewGuid().ToString("N"));
      Environment.SetEnvironmentVariable("JV_DEVICE_ROOT", root);
      EventHandler remove = (s, e) => { if (Directory.Exists(root)) Directory.Delete(root, true); };
      AppDomain.CurrentDomain.ProcessExit += remove;
      AppDomain.CurrentDomain.DomainUnload += remove;
      return root;
    }

    /// <summary>Empties the device and puts back the files its flash comes with.</summary>
    public static void Reset()
    {
      if (Directory.Exists(Root))
        Directory.Delete(Root, true);
      string source = Path.Combine(Program.GetFullPathName(), "Device");
      foreach (string file in Directory.GetFiles(Path.Combine(source, "Flash"), "*", SearchOption.AllDirectories))
      {
        string target = Root + file.Substring(source.Length);
        Directory.CreateDirectory(Path.GetDirectoryName(target));
        File.Copy(file, target);
      }
    }

    /// <summary>Text of a device file, e.g. \Flash\JVRStart.bat, or "" when it is missing.</summary>
    public static string Read(string devicePath)
    {
      string path = global::Common.DevicePath.Map(devicePath);
      return File.Exists(path) ? File.ReadAllText(path) : "";
    }

    public static void Write(string devicePath, string text)
    {
      string path = global::Common.DevicePath.Map(devicePath);
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      File.WriteAllText(path, text);
    }

    public static XmlDocument Config()
    {
      XmlDocument doc = new XmlDocument();
      doc.Load(Path.Combine(Program.GetFullPathName(), "Config", "JVDeviceInfo.jvdcfg"));
      return doc;
    }
  }

  /// <summary>
  /// Registry keys a test touches, put back as they were on Dispose: a key that did not exist is
  /// deleted again (from its first missing parent), an existing one gets its old values back.
  /// </summary>
  sealed class RegistryScope : IDisposable
  {
    readonly List<Action> restore = new List<Action>();

    public RegistryScope(RegistryKey hive, params string[] paths)
    {
      foreach (string path in paths)
        Keep(hive, path);
    }

    void Keep(RegistryKey hive, string path)
    {
      string[] parts = path.Split('\\');
      for (int i = 1; i <= parts.Length; i++)
      {
        string part = string.Join("\\", parts, 0, i);
        using (RegistryKey key = hive.OpenSubKey(part))
        {
          if (key == null)
          {
            restore.Add(() => { if (hive.OpenSubKey(part) != null) hive.DeleteSubKeyTree(part); });
            return;
          }
        }
      }
      using (RegistryKey key = hive.OpenSubKey(path))
      {
        var values = key.GetValueNames().ToDictionary(n => n, n => Tuple.Create(key.GetValue(n), key.GetValueKind(n)));
        restore.Add(() =>
        {
          using (RegistryKey k = hive.OpenSubKey(path, true))
          {
            if (k == null)
              return;
            foreach (string name in k.GetValueNames().Where(n => !values.ContainsKey(n)))
              k.DeleteValue(name);
            foreach (var value in values)
              k.SetValue(value.Key, value.Value.Item1, value.Value.Item2);
          }
        });
      }
    }

    /// <summary>Sets a value as the device image holds it, creating the key.</summary>
    public RegistryScope Set(RegistryKey hive, string path, string name, object value, RegistryValueKind kind = RegistryValueKind.DWord)
    {
      using (RegistryKey key = hive.CreateSubKey(path))
        key.SetValue(name, value, kind);
      return this;
    }

    public static object Get(RegistryKey hive, string path, string name)
    {
      using (RegistryKey key = hive.OpenSubKey(path))
        return key == null ? null : key.GetValue(name);
    }

    public void Dispose()
    {
      for (int i = restore.Count - 1; i >= 0; i--)
        restore[i]();
    }
  }

  /// <summary>
  /// Answers the program's modal windows of type T while a job waits on them: a timer on the calling
  /// thread, whose ticks run inside the modal loop, hands each newly shown one to the answer.
  /// </summary>
  sealed class Answer<T> : IDisposable where T : Form
  {
    readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
    readonly List<T> seen = new List<T>();
    public readonly List<string> Texts = new List<string>();

    public Answer(Action<T> answer)
    {
      timer.Tick += (s, e) =>
      {
        foreach (T form in Application.OpenForms.OfType<T>().Where(f => f.Visible && !seen.Contains(f)).ToList())
        {
          seen.Add(form);
          JVMessageBoxForm box = form as JVMessageBoxForm;
          Texts.Add(box != null ? box.Message : form.Text);
          answer(form);
        }
      };
      timer.Start();
    }

    public void Dispose()
    {
      timer.Dispose();
    }
  }

  static class Ui
  {
    /// <summary>
    /// Runs a job on a thread of its own, as the program's UI thread: whatever quit message the
    /// program's Application.Exit leaves behind ends with that thread.
    /// </summary>
    public static void Run(Action job)
    {
      Exception failure = null;
      Thread thread = new Thread(() =>
      {
        try { job(); }
        catch (Exception e) { failure = e; }
        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
          form.Dispose();
      });
      thread.Start();
      if (!thread.Join(120000))
        throw new TimeoutException("the job did not end");
      if (failure != null)
        throw new Exception("job failed", failure);
    }

    /// <summary>Creates a screen as MainForm does at start (configuration, device) and shows it.</summary>
    public static T Open<T>() where T : FormBase, new()
    {
      T form = new T();
      XmlDocument config = Device.Config();
      form.SetVisibilityInApp(config);
      form.LoadConfigFromXML(config);
      form.LoadConfigFromDevice();
      form.Show();
      Application.DoEvents();
      return form;
    }

    public static C Find<C>(Control parent, string name) where C : Control
    {
      return (C)parent.Controls.Find(name, true).Single();
    }

    /// <summary>Presses the screen's OK button and saves it to the device, as the main OK does.</summary>
    public static bool Save(FormBase form)
    {
      Find<Button>(form, "buttonOK").PerformClick();
      bool modified = form.IsModified;
      form.SaveConfigToDevice();
      form.Close();
      return modified;
    }
  }
}
