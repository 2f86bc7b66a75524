/*
 * Finds dictionary-set descriptor files in the dictionary directory's other folder and parses each
 * XML descriptor into a set with its dictionaries. Each dictionary's alphabet attribute becomes a
 * tree of character rules. LoadAllDictSetDescriptors calls LoadDictSetDescriptor for each file,
 * which calls ParseAlphabetRules, which reads operands through GetIntValue. Callers then pick a
 * set and a dictionary by exact name with GetDictSet and GetDictByName. They test words against a
 * dictionary's rule tree with CheckWordForAlphaRules, which walks the tree through
 * CheckCharForAlphaRules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Globalization;
using calrivel.jbdict.tools;
using calrivel.jbdict.settings;

namespace calrivel.jbdict.factory.providers.other
{
  /// <summary>
  /// Conatins various utility functions for working with other-dictionaries.
  /// </summary>
  public class OtherDictUtils
  {
    /// <summary>
    /// Returns the loaded sets in sorted order. Files that fail to load, or that need a newer
    /// application version, are left out, and an empty folder gives an empty list.
    /// </summary>
    public static List<OtherDictSetData> LoadAllDictSetDescriptors()
    {
      List<OtherDictSetData> listRet = new List<OtherDictSetData>();

      string sRootDictPath = DictSettings.DictionaryDirectory + Path.DirectorySeparatorChar + @"other";

      // The folder is created on first use so that the file search below has a directory to look
      // in.
      if (!Directory.Exists(sRootDictPath))
        Directory.CreateDirectory(sRootDictPath);

      // find *.jbxml files in the directories
      string[] sOtherFiles = Directory.GetFiles(sRootDictPath, "*.jbxml");
      if (sOtherFiles != null)
      {
        OtherDictSetData dictSetReaded;

        foreach (string file in sOtherFiles)
        {
          // Errors are already shown inside LoadDictSetDescriptor, so a null here only means this
          // file is skipped.
          dictSetReaded = LoadDictSetDescriptor(file);
          if (dictSetReaded != null)
          {
            listRet.Add(dictSetReaded);
          }
        }
      }

      // Sorts with the default comparer of OtherDictSetData.
      listRet.Sort();

      return listRet;
    }

    /// <summary>
    /// Reads one set descriptor; checks that product is "jbdict" and provider is "other", collects
    /// the set attributes and one entry per dictionary element. Read errors are shown to the user,
    /// and the set is not returned.
    /// </summary>
    public static OtherDictSetData LoadDictSetDescriptor(string sDescrFile)
    {
      // handle to an xml reader
      XmlTextReader xmlReader = null;

      // holders of discriptor, producer, provider, resolve... things like that
      string sDescriptor = string.Empty, sProduct = string.Empty, sProvider = string.Empty, sAlphabet = string.Empty;

      // container object
      OtherDictSetData dictSet = new OtherDictSetData();

      // set the proper file
      dictSet.DictSetFile = FileUtils.GetFileName(sDescrFile);

      try
      {
        // open the xml file
        if (!File.Exists(sDescrFile))
          throw new Exception("Invalid other-dictionary-set descriptor - file '" + sDescrFile + "' not found!");

        xmlReader = new XmlTextReader(sDescrFile);
        // With no resolver, external DTDs and entities named in the descriptor are not fetched.
        xmlReader.XmlResolver = null;

        // Holds the dictionary whose attributes are being read; each dictionary element gets a
        // fresh object.
        OtherDictData currentDict = null;

        // while we read the file
        while (xmlReader.Read())
        {
          // switch by nodes
          switch (xmlReader.NodeType)
          {
            // if this is new element
            case XmlNodeType.Element:
              {
                // detect the element (xml node) - it looks like this:
                // <descriptor product="jbdict" encoding="utf8">
                if (xmlReader.Name == @"descriptor")
                {
                  // for each attribute in this element
                  while (xmlReader.MoveToNextAttribute())
                  {
                    // get the attribute name we're processing
                    switch (xmlReader.Name.ToLower())
                    {
                        // if this is... product attribute
                      case @"product":
                        {
                          // ... check if we're working with the proper product
                          if ((xmlReader.Value == null) || (xmlReader.Value != @"jbdict"))
                            throw new Exception("Invalid other-dictionary-set descriptor '" + sDescrFile + "' - product is not 'jbdict'!");
                        }
                        break;
                    }
                  }
                }
                else if (xmlReader.Name == @"provider")
                {
                  // for each attribute in this element
                  while (xmlReader.MoveToNextAttribute())
                  {
                    // get the attribute name we're processing
                    switch (xmlReader.Name.ToLower())
                    {
                        // if this is... provider name attribute
                      case @"name":
                        {
                          // ... check if we're working with the proper provider
                          if ((xmlReader.Value == null) || (xmlReader.Value != @"other"))
                            throw new Exception("Invalid other-dictionary-set descriptor '" + sDescrFile + "' - provider is not 'other'!");
                        }
                        break;
                    }
                  }
                }
                else if (xmlReader.Name == @"dictset")
                {
                  // for each attributein this element
                  while (xmlReader.MoveToNextAttribute())
                  {
                    // get the attribute name we're processing
                    switch (xmlReader.Name.ToLower())
                    {
                      case @"name":
                        dictSet.DictSetName = xmlReader.Value;
                        break;
                      case @"descr":
                        dictSet.DictSetDescr = xmlReader.Value;
                        break;
                      case @"resolvetype":
                        dictSet.DictSetResolveType = xmlReader.Value;
                        break;
                      case @"customclass":
                        dictSet.DictSetCustomClass = xmlReader.Value;
                        break;
                      case @"customassembly":
                        dictSet.DictSetCustomAssembly = xmlReader.Value;
                        break;
                      case @"properstring":
                        dictSet.DictSetProperString = xmlReader.Value;
                        break;
                      case @"minversion":
                        dictSet.DictSetMinVersion = xmlReader.Value;
                        break;
                    }
                  }
                }
                else if (xmlReader.Name == @"dictionary")
                {
                  // new dict data
                  currentDict = new OtherDictData();

                  // for each attribute in this element
                  while (xmlReader.MoveToNextAttribute())
                  {
                    // get the attribute name we're processing
                    switch (xmlReader.Name.ToLower())
                    {
                      case @"name":
                        currentDict.DictionaryName = xmlReader.Value;
                        break;
                      case @"file":
                        currentDict.DictionaryFile = xmlReader.Value;
                        break;
                      case @"alphaencoded":
                        // Any value starting with t or T counts as true, e.g. "True" or "t"; an
                        // empty value or any other text gives false.
                        currentDict.AlphaEncoded = ((xmlReader.Value != null) && (xmlReader.Value.Length > 0)) ? (xmlReader.Value.ToLower().StartsWith(@"t")) : false;
                        break;
                      case @"alphabet":
                        currentDict.DictionaryAlphabet = xmlReader.Value;
                        // Decoding depends on attribute order: alphaencoded must come before
                        // alphabet in the element. Otherwise AlphaEncoded still holds whatever
                        // value it had when the alphabet is read, and the text is parsed with that
                        // value.
                        if (currentDict.AlphaEncoded == true)
                        {
                          sAlphabet = StringUtils.DecodeBase64(currentDict.DictionaryAlphabet);
                        }
                        else
                        {
                          sAlphabet = currentDict.DictionaryAlphabet;
                        }

                        // A malformed rule makes ParseAlphabetRules throw, and the catch below
                        // turns that into an error message and a null set.
                        currentDict.AlphaRules = OtherDictUtils.ParseAlphabetRules(sAlphabet);
                        break;
                    }
                  }

                  // The dictionary is added even when it has no name or file, since no attribute
                  // is required here.
                  dictSet.DictSetDicts.Add(currentDict);
                }
              }
              break;
            case XmlNodeType.Attribute:
              break;
            case XmlNodeType.Text:
              {
              }
              break;
            case XmlNodeType.EndElement:
              {
              }
              break;
          }
        }
        // Only the set name is mandatory. The product and provider checks run only when those
        // elements appear, so a descriptor without them passes.
        if ((dictSet.DictSetName == null) || (dictSet.DictSetName.Length == 0))
          throw new Exception("Invalid other-dictionary-set descriptor '" + sDescrFile + "' - the set has no name!");
      }
      catch (Exception ex)
      {
        // Every failure in the block ends here, including the missing-file check: the user sees
        // the message and the caller gets null.
        Globals.ShowError(ex);
        return null;
      }
      finally
      {
        // well close the file
        if (xmlReader != null)
        {
          // Runs on both the success and the error path, so the file is released before the
          // version check.
          xmlReader.Close();
        }
      }

      // A set that needs a newer app version than this assembly
      // becomes null and is skipped by the caller.
      if ((dictSet.DictSetMinVersion != null) && (dictSet.DictSetMinVersion.Length > 0))
      {
        // A malformed version string is shown like the read errors above, and the set is left out.
        Version verMin;
        try
        {
          verMin = new Version(dictSet.DictSetMinVersion);
        }
        catch (Exception ex)
        {
          Globals.ShowError(ex);
          return null;
        }
        // The version of the assembly containing this code is taken as the current application
        // version.
        Version verCurrentJb = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

        if (verMin > verCurrentJb)
        {
          dictSet = null;
        }
      }

      return dictSet;
    }

    /// <summary>
    /// A linear search returns the first set whose name equals sTranslation exactly,
    /// case-sensitive. It returns null when the list is null or nothing matches.
    /// </summary>
    public static OtherDictSetData GetDictSet(List<OtherDictSetData> dictSets, string sTranslation)
    {
      if (dictSets == null)
        return null;

      foreach (OtherDictSetData dictSet in dictSets)
      {
        if (dictSet.DictSetName == sTranslation)
          return dictSet;
      }

      return null;
    }

    /// <summary>
    /// The same first-exact-match search runs over the set's dictionaries by name. It returns null
    /// when the set is null or no dictionary has that name.
    /// </summary>
    public static OtherDictData GetDictByName(OtherDictSetData curDictSet, string sDictName)
    {
      if (curDictSet == null)
        return null;

      foreach (OtherDictData curDict in curDictSet.DictSetDicts)
      {
        if (curDict.DictionaryName == sDictName)
          return curDict;
      }

      return null;
    }

    /// <summary>
    /// Converts string in format "0x***" or "***" to integer.
    /// </summary>
    /// <param name="sIntVal"></param>
    /// <returns></returns>
    private static int GetIntValue(string sIntVal)
    {
      // Leading whitespace triggers a full Trim; the rule parser already trims operands before
      // calling this.
      if ((sIntVal != null) && (sIntVal.Length > 0) && Char.IsWhiteSpace(sIntVal[0]) == true)
        sIntVal = sIntVal.Trim();

      // Null or empty operands become 0, so a bare ">=" compares against character code 0.
      if ((sIntVal == null) || (sIntVal.Length == 0))
        return 0;

      // A leading digit means a number: "0x41" is parsed as hex to 65 and "65" as decimal to 65.
      // Only a lower-case 0x counts as a hex prefix. A malformed or too large number throws, and
      // the exception reaches the descriptor loader's catch.
      if ((sIntVal[0] >= '0') && (sIntVal[0] <= '9'))
      {
        int iRes;

        if (sIntVal.StartsWith(@"0x") == true)
          iRes = int.Parse(sIntVal.Substring(2), NumberStyles.AllowHexSpecifier);
        else
          iRes = int.Parse(sIntVal);

        return iRes;
      }
      else
      {
        // Otherwise the first character itself is the operand, so "A" gives 65 and any characters
        // after it are ignored.
        return (int)sIntVal[0];
      }
    }

    /// <summary>
    /// Decodes the alphabet string and creates a tree with search rules.
    /// </summary>
    /// <param name="sAlphabet"></param>
    /// <returns></returns>
    public static AlphabetRangeData ParseAlphabetRules(string sAlphabet)
    {
      // The root is always an OR node, even for an empty alphabet. In that case its empty list
      // later makes CheckWordForAlphaRules accept any non-empty word.
      AlphabetRangeData arData = new AlphabetRangeData();
      arData.BoolOp = BoolOp.OR;
      arData.BoolExpr = new List<AlphabetRangeData>();

      if ((sAlphabet == null) || (sAlphabet.Length == 0))
        return arData;

      // In the alphabet text, | separates alternatives, & or ^ separates terms that must all hold,
      // and each term is an operator followed by an operand. Because these three characters split
      // the text, comparing against one of them needs its numeric code, e.g. =124 for |.
      string[] sAlphaBetOrSets = sAlphabet.Split(@"|".ToCharArray());

      for (int iIndexOrSets = 0; iIndexOrSets < sAlphaBetOrSets.Length; iIndexOrSets++)
      {
        AlphabetRangeData ardAndSets = new AlphabetRangeData();
        ardAndSets.BoolOp = BoolOp.AND;
        ardAndSets.BoolExpr = new List<AlphabetRangeData>();
        arData.BoolExpr.Add(ardAndSets);

        // Example: "ge0x41&le0x5A|=_" yields OR[AND[GE 65, LE 90], AND[EQ 95]], which matches
        // upper-case A to Z or the underscore.
        string[] sAlphaBetAndSets = sAlphaBetOrSets[iIndexOrSets].Split(@"&^".ToCharArray());

        for (int iIndexAndSets = 0; iIndexAndSets < sAlphaBetAndSets.Length; iIndexAndSets++)
        {
          AlphabetRangeData arDataLocal = new AlphabetRangeData();
          ardAndSets.BoolExpr.Add(arDataLocal);

          string sCompExpr = sAlphaBetAndSets[iIndexAndSets].Trim();

          if (sCompExpr.Length == 0)
            continue;

          // Two-character operators are tested before their one-character prefixes, so ">=5" is
          // read as GE 5 rather than GT with the operand "=5".
          if (sCompExpr.StartsWith(@">=") || sCompExpr.StartsWith(@"ge"))
          {
            arDataLocal.BoolOp = BoolOp.GE;
            arDataLocal.IntCompareTo = OtherDictUtils.GetIntValue(sCompExpr.Substring(2).Trim());
          }
          else if (sCompExpr.StartsWith(@">") || sCompExpr.StartsWith(@"gt"))
          {
            arDataLocal.BoolOp = BoolOp.GT;
            // The operand starts after one character for the symbol form and after two for the
            // word form, so "gt90" and ">90" both give GT 90.
            arDataLocal.IntCompareTo = OtherDictUtils.GetIntValue(sCompExpr.Substring(sCompExpr.StartsWith(@">") ? 1 : 2).Trim());
          }
          else if (sCompExpr.StartsWith(@"<=") || sCompExpr.StartsWith(@"le"))
          {
            arDataLocal.BoolOp = BoolOp.LE;
            arDataLocal.IntCompareTo = OtherDictUtils.GetIntValue(sCompExpr.Substring(2).Trim());
          }
          else if (sCompExpr.StartsWith(@"<") || sCompExpr.StartsWith(@"lt"))
          {
            arDataLocal.BoolOp = BoolOp.LT;
            arDataLocal.IntCompareTo = OtherDictUtils.GetIntValue(sCompExpr.Substring(sCompExpr.StartsWith(@"<") ? 1 : 2).Trim());
          }
          else if (sCompExpr.StartsWith(@"=") || sCompExpr.StartsWith(@"eq"))
          {
            arDataLocal.BoolOp = BoolOp.EQ;
            arDataLocal.IntCompareTo = OtherDictUtils.GetIntValue(sCompExpr.Substring(sCompExpr.StartsWith(@"=") ? 1 : 2).Trim());
          }
          else if (sCompExpr.StartsWith(@"*"))
          {
            // A star matches any character; any text after it is ignored.
            arDataLocal.BoolOp = BoolOp.YES;
          }
          else
          {
            // Any other term aborts the whole parse; the descriptor loader reports it and drops
            // the set.
            throw new Exception("Invalid alpha rule expression: " + sCompExpr);
          }
        }
      }

      return arData;
    }

    /// <summary>
    /// Recursively evaluates one rule node for a single character. An OR node with no children
    /// yields false, and an AND node with no children yields true.
    /// </summary>
    public static bool CheckCharForAlphaRules(char chWord, AlphabetRangeData alphaRule)
    {
      switch (alphaRule.BoolOp)
      {
        case BoolOp.OR:
          {
            foreach (AlphabetRangeData arSubRule in alphaRule.BoolExpr)
            {
              if (OtherDictUtils.CheckCharForAlphaRules(chWord, arSubRule) == true)
                return true;
            }
          }
          return false;
        case BoolOp.AND:
          {
            foreach (AlphabetRangeData arSubRule in alphaRule.BoolExpr)
            {
              if (OtherDictUtils.CheckCharForAlphaRules(chWord, arSubRule) == false)
                return false;
            }
          }
          return true;
        case BoolOp.LT:
          {
            // Leaf comparisons test the character's numeric code against IntCompareTo. A failed
            // comparison breaks out to the false at the end of the method.
            if (chWord < alphaRule.IntCompareTo)
              return true;
          }
          break;
        case BoolOp.LE:
          {
            if (chWord <= alphaRule.IntCompareTo)
              return true;
          }
          break;
        case BoolOp.GT:
          {
            if (chWord > alphaRule.IntCompareTo)
              return true;
          }
          break;
        case BoolOp.GE:
          {
            if (chWord >= alphaRule.IntCompareTo)
              return true;
          }
          break;
        case BoolOp.EQ:
          {
            if (chWord == alphaRule.IntCompareTo)
              return true;
          }
          break;
        case BoolOp.YES:
          {
            return true;
          }
        default:
          throw new Exception(@"Unrecogized alphabet compare operation: " + alphaRule.BoolOp);
      }

      return false;
    }

    /// <summary>
    /// A word passes when at least one of its characters satisfies the rules, not every character.
    /// With rules for A to Z, "abC" passes because C is 67, inside 65 to 90, while "abc" fails.
    /// </summary>
    public static bool CheckWordForAlphaRules(string sWord, AlphabetRangeData alphaRules)
    {
      if ((sWord == null) || (sWord.Length == 0))
        return false;

      if ((alphaRules == null))
        return false;

      // An empty top-level list, as ParseAlphabetRules builds from an empty alphabet string,
      // accepts every non-empty word.
      if (alphaRules.BoolExpr != null && alphaRules.BoolExpr.Count == 0)
        return true;

      foreach (char ch in sWord.ToCharArray())
      {
        if (CheckCharForAlphaRules(ch, alphaRules) == true)
          return true;
      }

      return false;
    }
  }
}
