/*
 * Bumps a four-part version number kept in an XML file and writes it into an assembly info or
 * resource script file. The XML root holds an oldversion element with the last version applied and
 * a newversion element with the target. Build and revision can be literal values or the tokens
 * *date* and *inc*. The old version text is replaced in the target file by plain string
 * substitution, then the computed version is stored back into oldversion. The build is computed
 * before the revision because the revision logic compares against the saved old build.
 */
using System;
using System.IO;
using System.Xml;

namespace AsmVersionUpdater
{
    class Program
    {
        static void Main(string[] args)
        {
            // Open version number XML file
            XmlDocument doc = new XmlDocument();
 
	        try
	        {
                // args[3] is the XML path, args[2] the target file, args[1] the configuration name
                // and args[0] the mode switch.
                doc.Load(args[3]);

                string txt;
                string oldverstr;
                string newverstr;
                string build;
                int build_num;

                XmlNode top_node = doc.DocumentElement;

                XmlNode only_attr = top_node.Attributes.GetNamedItem("onlyconfig");
                // A missing onlyconfig attribute means the update runs for every configuration;
                // otherwise the names are compared case-insensitively, and on a mismatch nothing
                // is read or written.
                if (only_attr == null || (only_attr.Value.ToLower() == args[1].ToLower()))
                {
                    XmlNode old_node = top_node.SelectSingleNode("oldversion");
                    XmlNode old_major = old_node.Attributes.GetNamedItem("major");
                    XmlNode old_minor = old_node.Attributes.GetNamedItem("minor");
                    XmlNode old_build = old_node.Attributes.GetNamedItem("build");
                    XmlNode old_rev = old_node.Attributes.GetNamedItem("rev");
                    XmlNode old_verstr = old_node.Attributes.GetNamedItem("verstr");

                    // Built before any attribute changes, so it is the exact text searched for in
                    // the target file.
                    oldverstr = string.Format("{0}.{1}.{2}.{3}", old_major.Value, old_minor.Value, old_build.Value, old_rev.Value);

                    XmlNode new_node = top_node.SelectSingleNode("newversion");
                    XmlNode new_major = new_node.Attributes.GetNamedItem("major");
                    XmlNode new_minor = new_node.Attributes.GetNamedItem("minor");
                    XmlNode new_build = new_node.Attributes.GetNamedItem("build");
                    XmlNode new_rev = new_node.Attributes.GetNamedItem("rev");
                    XmlNode new_verstr = new_node.Attributes.GetNamedItem("verstr");

                    // Captured before the branches below overwrite old_build.Value.
                    build = old_build.Value;

                    if (new_build.Value == "*date*")
                    {
                        // The date becomes month*100+day: March 5 gives 305. If the previous build
                        // was 1231 under the same major and minor, 305 is lower, so 1200 is added,
                        // giving 1505.
                        build_num = (DateTime.Today.Month * 100) + DateTime.Today.Day;

                        if ((old_major.Value == new_major.Value) && (old_minor.Value == new_minor.Value) && (build_num < int.Parse(old_build.Value)))
                            build_num += 1200;

                        old_build.Value = build_num.ToString();

                    }
                    else if (new_build.Value == "*inc*")
                    {
                        // A new major or minor version restarts the build at 0; otherwise a build
                        // of 7 becomes 8.
                        if ((old_major.Value == new_major.Value) && (old_minor.Value == new_minor.Value))
                        {
                            build_num = int.Parse(old_build.Value);
                            build_num = build_num + 1;
                            old_build.Value = build_num.ToString();
                        }
                        else
                        {
                            old_build.Value = "0";
                        }
                    }
                    else
                    {
                        // Any other value is copied literally into the build.
                        old_build.Value = new_build.Value;
                    }

                    if (new_rev.Value == "*date*")
                    {
                        build_num = (DateTime.Today.Month * 100) + DateTime.Today.Day;

                        // This compares the saved old build with the build just computed, so the
                        // 1200 is added only while the build stays the same.
                        if ((old_major.Value == new_major.Value) && (old_minor.Value == new_minor.Value) && (build == old_build.Value) && (build_num < int.Parse(old_rev.Value)))
                            build_num += 1200;

                        old_rev.Value = build_num.ToString();

                    }
                    else if (new_rev.Value == "*inc*")
                    {
                        // This has the same comparison, so the revision is reset to 0 whenever
                        // the build changed.
                        if ((old_major.Value == new_major.Value) && (old_minor.Value == new_minor.Value) && (build == old_build.Value))
                        {
                            build_num = int.Parse(old_rev.Value);
                            build_num = build_num + 1;
                            old_rev.Value = build_num.ToString();
                        }
                        else
                        {
                            old_rev.Value = "0";
                        }
                    }
                    else
                    {
                        old_rev.Value = new_rev.Value;
                    }

                    // Major and minor are copied only now because the build and revision branches
                    // above compare the old and new values.
                    old_major.Value = new_major.Value;
                    old_minor.Value = new_minor.Value;

                    newverstr = string.Format("{0}.{1}.{2}.{3}", old_major.Value, old_minor.Value, old_build.Value, old_rev.Value);

                    // Update assembly info or resource script file
                    using (StreamReader sr = new StreamReader(args[2]))
                        txt = sr.ReadToEnd();

                    if(args[0] == "-ai")
                    {
                        // The match includes the closing ")]", so only text identical to the
                        // stored old version is replaced; if nothing matches, the text is left as
                        // it was.
                        txt = txt.Replace("AssemblyVersion(\"" + oldverstr + "\")]", "AssemblyVersion(\"" + newverstr + "\")]");
                        txt = txt.Replace("AssemblyDescription(\"V" + old_verstr.Value + "\")]", "AssemblyDescription(\"V" + new_verstr.Value + "\")]");
                    }
                    else if (args[0] == "-ac")
                    {
                        txt = txt.Replace("AssemblyVersionAttribute(\"" + oldverstr + "\")]", "AssemblyVersionAttribute(\"" + newverstr + "\")]");
                        txt = txt.Replace("AssemblyDescriptionAttribute(\"V" + old_verstr.Value + "\")]", "AssemblyDescriptionAttribute(\"V" + new_verstr.Value + "\")]");
                    }
                    else if (args[0] == "-rc")
                    {
                        // Resource scripts write the binary version with commas, such as
                        // 2,1,305,7.
                        oldverstr = oldverstr.Replace('.', ',');
                        newverstr = newverstr.Replace('.', ',');
                        txt = txt.Replace("FILEVERSION " + oldverstr, "FILEVERSION " + newverstr);
                        txt = txt.Replace("PRODUCTVERSION " + oldverstr, "PRODUCTVERSION " + newverstr);

                        // The string values use comma and space, such as 2, 1, 305, 7.
                        oldverstr = oldverstr.Replace(",", ", ");
                        newverstr = newverstr.Replace(",", ", ");
                        txt = txt.Replace("VALUE \"FileVersion\", \"" + oldverstr + "\"", "VALUE \"FileVersion\", \"" + newverstr + "\"");
                        // ProductVersion and Comments use the verstr attribute rather than the
                        // numeric version.
                        txt = txt.Replace("VALUE \"ProductVersion\", \"" + old_verstr.Value + "\"", "VALUE \"ProductVersion\", \"" + new_verstr.Value + "\"");
                        txt = txt.Replace("VALUE \"Comments\", \"V" + old_verstr.Value + "\"", "VALUE \"Comments\", \"V" + new_verstr.Value + "\"");
                    }

                    // The target file is rewritten whatever the mode, with the text unchanged if
                    // no replacement matched.
                    using (StreamWriter sw = new StreamWriter(args[2]))
                        sw.Write(txt);

                    // Update XML file
                    old_verstr.Value = new_verstr.Value;

                    old_node.Attributes.SetNamedItem(old_major);
                    old_node.Attributes.SetNamedItem(old_minor);
                    old_node.Attributes.SetNamedItem(old_build);
                    old_node.Attributes.SetNamedItem(old_rev);
                    old_node.Attributes.SetNamedItem(old_verstr);

                    // Saving makes this run's result the oldversion that the next run will search
                    // for.
                    doc.Save(args[3]);

                }
	        }
	        finally
	        {
		        doc = null;
	        }

        }
    }
}
