using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;

namespace RENLABEX
{
  /// <summary>
  /// The IniFile class makes it easy to read and write to an ini file
  /// </summary>
  public class IniFile
  {
    /// <summary>
    /// The filename that is used.
    /// </summary>
    public string Filename = "";

    /// <summary>
    /// This is the entry SortedList that holds the section, key, and entry values.
    /// </summary>
    private SortedList Entries;

    /// <summary>
    /// This is the all section header labels in the INI file.
    /// </summary>
    public List<string> Sections;

    /// <summary>
    /// This embedded class is used to store the entry data.
    /// </summary>
    private class Entry
    {
      public string Section;
      public string Key;
      public object Value;

      /// <summary>
      /// Creates a new Entry class.
      /// </summary>
      /// <param name="section">The section label</param>
      /// <param name="key">The key label</param>
      /// <param name="val">The value of the key</param>
      public Entry(string section, string key, object val)
      {
        Section = section;
        Key = key;
        Value = val;
      }
    }

    /// <summary>
    /// Reads an ini file and stores the key/value pairs in a sorted list.
    /// </summary>
    /// <param name="filename">The filename to load</param>
    /// <returns>True if successfull, False if failure</returns>
    public bool Read(string filename)
    {
      Filename = filename;

      ////Clear all entries
      Entries = new SortedList();
      // Every Read discards all previously loaded or set entries.
      Sections = new List<string>();

      try
      {
        // A missing file returns false but still leaves empty collections, so Get and Set work
        // afterwards.
        if (File.Exists(filename))
        {
          StreamReader sr = new StreamReader(filename, Encoding.UTF8);

          //Read in each line
          string s = sr.ReadLine();
          // Keys that come before any section header are filed under the empty section name.
          string sec = "";

          while (s != null)
          {
            //If we read a section, keep track of it
            if (s.StartsWith("["))
            {
              // Everything after the opening bracket with all ']' removed, so "[Main]" gives
              // "Main" and "[a]b]" gives "ab".
              sec = s.Substring(1).Replace("]", "").Trim();
              if (!Sections.Contains(sec))
              {
                Sections.Add(sec);
              }
            }
            else
            {
              string key, val;

              //Find the first '=' in the string
              int i = s.IndexOf("=");
              // A ':' is used as the separator only when the line has no '='.
              if (i == -1)
              {
                i = s.IndexOf(":");
              }
              if (i != -1)
              {
                //Grab the first part, which is the key
                key = s.Substring(0, i).Trim();

                //Grab the second part, which is the value
                val = s.Substring(i + 1).Trim();
                // One character is cut from each end when the value opens with a quote, whether or
                // not it closes with one; a lone quote mark leaves an empty value.
                if (val.StartsWith("\""))
                {
                  val = val.Substring(1);
                  val = val.Substring(0, val.Length - 1);
                }

                //Add the section, key, and value to the entry list
                Entries[sec.ToUpper() + ":" + key.ToUpper()] = new Entry(sec, key, val);
                Console.WriteLine(sec + ":" + key + "=" + val);
              }
            }

            //Read the next line
            s = sr.ReadLine();
          }

          //Close the stream
          sr.Close();

          return true;
        }
      }
      catch (System.Exception e)
      {
        Console.WriteLine(e.Message);
      }

      return false;
    }

    /// <summary>
    /// Writes an ini file.
    /// </summary>
    /// <param name="filename">The filename</param>
    public bool Write(string filename)
    {
      string s = "";
      Entry ret;
      bool first_write = true;

      StreamWriter sw = null;

      try
      {
        sw = new StreamWriter(filename, false, Encoding.UTF8);

        //Loop through all the entries
        foreach (DictionaryEntry e in Entries)
        {
          ret = (Entry)e.Value;

          //Writes out a section if it changed.
          if (ret.Section != s)
          {
            // A blank line separates sections but is never written before the first one.
            if (first_write == false)
            {
              sw.WriteLine();
            }
            sw.WriteLine("[" + ret.Section + "]");

            s = ret.Section;
          }

          //Write out the key and value
          if (ret.Value != null)
          {
            sw.WriteLine(ret.Key.ToString() + " = " + ret.Value.ToString());
          }

          first_write = false;
        }

        //Close the file
        sw.Close();

        return true;
      }
      catch (System.Exception e)
      {
        if (sw != null)
          sw.Close();

        Console.WriteLine(e.Message);
      }

      return false;
    }

    /// <summary>
    /// Overwrites the currently used filename.
    /// </summary>
    /// <returns>True if success, False if failure</returns>
    public bool Write()
    {
      // With no filename set this returns false without touching the disk.
      return (Filename != "" && Write(Filename));
    }

    /// <summary>
    /// Get a string from the entry file and section.
    /// </summary>
    public string GetString(string section, string key, string def)
    {
      string k = section.ToUpper() + ":" + key.ToUpper();
      string ret = def;

      //Get the entry for the key
      if (Entries != null)
      {
        if (Entries.Contains(k))
        {
          object v = ((Entry)Entries[k]).Value;
          ret = v != null ? v.ToString() : def;
        }
        else
        {
          // A missing key is stored with its default so that the next Write saves it.
          Set(section, key, def);
        }
      }

      return ret;
    }

    /// <summary>
    /// Get a double from the entry file and section.
    /// </summary>
    public double GetDouble(string section, string key, double def)
    {
      string k = section.ToUpper() + ":" + key.ToUpper();
      double ret = def;

      //Get the entry for the key
      if (Entries != null)
      {
        if (Entries.Contains(k))
        {
          try
          {
            // Dots are swapped for the current culture's decimal separator so "1.5" parses on a
            // comma-decimal system; a value that fails to parse leaves the default.
            ret = Convert.ToDouble(((Entry)Entries[k]).Value.ToString().Replace(".", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator));
          }
          catch
          {
          }
        }
        else
        {
          Set(section, key, def);
        }
      }

      return ret;
    }

    /// <summary>
    /// Get a int from the entry file and section.
    /// </summary>
    public int GetInt(string section, string key, int def)
    {
      string k = section.ToUpper() + ":" + key.ToUpper();
      int ret = def;

      //Get the entry for the key
      if (Entries != null)
      {
        if (Entries.Contains(k))
        {
          try
          {
            // A value that Convert.ToInt32 cannot turn into an int, such as "abc", leaves the
            // default in place.
            ret = Convert.ToInt32(((Entry)Entries[k]).Value);
          }
          catch
          {
          }
        }
        else
        {
          Set(section, key, def);
        }
      }

      return ret;
    }

    /// <summary>
    /// Get a boolean from the entry file and section.
    /// </summary>
    public bool GetBool(string section, string key, bool def)
    {
      string k = section.ToUpper() + ":" + key.ToUpper();
      bool ret = def;

      //Get the entry for the key
      if (Entries != null)
      {
        if (Entries.Contains(k))
        {
          try
          {
            // Only a value that converts to 1 counts as true; 0, 2 or any other number is false.
            ret = Convert.ToInt32(((Entry)Entries[k]).Value) == 1;
          }
          catch
          {
          }
        }
        else
        {
          Set(section, key, def);
        }
      }

      return ret;
    }

    /// <summary>
    /// Sets the section, key, and value data.
    /// </summary>
    public void Set(string section, string key, bool val)
    {
      // Sections is null until Read has been called, so Set needs a prior Read.
      if (!Sections.Contains(section))
      {
        Sections.Add(section);
      }

      string k = section.ToUpper() + ":" + key.ToUpper();

      //Get the entry for the key
      if (Entries != null)
      {
        if (Entries.ContainsKey(k))
        {
          ((Entry)Entries[k]).Value = val == true ? 1 : 0;
        }
        else
        {
          Entries.Add(k, new Entry(section, key, (val == true ? 1 : 0)));
        }
      }
    }

    /// <summary>
    /// Sets the section, key, and value data.
    /// </summary>
    public void Set(string section, string key, object val)
    {
      if (!Sections.Contains(section))
      {
        Sections.Add(section);
      }

      string k = section.ToUpper() + ":" + key.ToUpper();

      //Get the entry for the key
      if (Entries != null)
      {
        if (Entries.ContainsKey(k))
        {
          ((Entry)Entries[k]).Value = val;
        }
        else
        {
          Entries.Add(k, new Entry(section, key, val));
        }
      }
    }

    /// <summary>
    /// Remove a entry section and key.
    /// </summary>
    public void Remove(string section, string key)
    {
      string k = section.ToUpper() + ":" + key.ToUpper();

      if (Entries != null)
      {
        if (Entries.ContainsKey(k))
        {
          Entries.Remove(k);
        }
      }
    }
  }

}
