/*
 * Holds a release's name and start and end dates, set at construction, plus a title and a property
 * table that is created only when first requested.
 */
using System;
using System.Collections;

namespace ArnoldiSupport
{
  internal class ReleaseInfo
  {
    internal string title;
    internal DateTime startDate;
    internal DateTime endDate;
    internal string name;
    internal Hashtable properties;

    internal ReleaseInfo( string name, DateTime startDate, DateTime endDate )
    {
      this.name = name;
      this.startDate = startDate;
      this.endDate = endDate;
    }

    public string Title
    {
      get { return title; }
    }

    public DateTime StartDate
    {
      get { return startDate; }
    }

    public DateTime EndDate
    {
      get { return endDate; }
    }

    public string Name
    {
      get { return name; }
    }

    public IDictionary Properties
    {
      get
      {
        // Reading Properties creates the table on first access, so callers always get a usable
        // dictionary.
        if( properties == null )
        {
          properties = new Hashtable();
        }
        return properties;
      }
    }

    internal bool HasProperties
    {
      get
      {
        // The field is checked directly so this test never creates the table; with no table it
        // reports false.
        if( properties != null )
        {
          return properties.Count > 0;
        }
        return false;
      }
    }
  }
}
