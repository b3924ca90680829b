/*
 * Keeps a named set of field values fed by parsed requests, plus a character-grid overlay layout
 * that decides which of those fields are shown. A nexusServerRequest holds a verb and its
 * name/value arguments. Its Update methods copy those arguments either into a nexusFields
 * collection, adding unknown names and stamping values with a caller-supplied time, or into a
 * nexusOverlayLayout as Y offsets. Each field carries a flag saying whether the current layout
 * contains it, and that flag gates what ToPropertyBag and ToArray emit. Every lookup is a linear
 * scan by exact, case-sensitive name that returns the first match.
 */
using TELNEREX;
using PelnoVo.NEXUS;
using System;
using System.Collections.Generic;
using System.Web;

namespace PelnoVo.NEXUS
{
    /// <summary>
    /// A value type, so an element read from the request's argument list is a copy; changing that
    /// copy leaves the list entry as it was.
    /// </summary>
    public struct nexusServerRequestArgument
    {
        public string requestArgumentName;
        public string requestArgumentValue;

        public nexusServerRequestArgument(string name, string value)
        {
            this.requestArgumentName = name;
            this.requestArgumentValue = value;
        }
    }

    /// <summary>
    /// This structure is used to hold the fields received in the current UPDATE request or in a BUTTON request.
    /// The field name will match that received in the UPDATE e.g. PN, TE, IC etc.
    /// The field type will explain what that field describes, e.g. Survey, Navigation.
    /// The value will be the one received in the last update request.
    /// The time is the time the field was last set.
    /// </summary>
    public class nexusField
    {
        public string fieldName;
        public string fieldType;
        public string fieldValue;
        public string fieldSetTime;
        /// <summary>
        /// Set by resetFieldInOverlayFlags or set(name, flag) and false on construction, so a new
        /// field stays out of overlay-only output until the flags are recomputed.
        /// </summary>
        public bool bFieldInOverlay;

        public nexusField(string fName, string fType, string fValue, string fTime)
        {
            this.fieldName = fName;
            this.fieldType = fType;
            this.fieldValue = fValue;
            this.fieldSetTime = fTime;
            this.bFieldInOverlay = false;
        }

        /// <summary>
        /// With bNameOnly it yields a placeholder such as ${X_PN} for prefix X_ and name PN, or the
        /// bare prefixed name. Otherwise it yields a padded row or a comma-separated line; e.g.
        /// name PN, type Survey, time t and value 5 give PN,Survey,t,5 when unformatted.
        /// </summary>
        public string ToString(bool bNameOnly = false, bool bAddFormatting = true, string sFieldPrefix = "")
        {
            string s;

            if (bNameOnly)
            {
                if (bAddFormatting) s = "${" + sFieldPrefix + this.fieldName + "}";
                else s = sFieldPrefix + this.fieldName;
            }
            else
            {
                // The prefix counts toward the 26-character name column, and a longer name pushes
                // the later columns right rather than being cut.
                if (bAddFormatting) s = String.Format("{0,-26}", sFieldPrefix + this.fieldName) + " " + String.Format("{0,-10}", this.fieldType) + " " + String.Format("{0,-24}", this.fieldSetTime) + " = '" + this.fieldValue + "'";
                else s = sFieldPrefix + this.fieldName + "," + this.fieldType + "," + this.fieldSetTime + "," + this.fieldValue;
            }
            return s;
        }
    }

    /// <summary>
    /// This structure is used to hold  fields received in the current UPDATE request or in a BUTTON request.
    /// The field name will match that received in the UPDATE e.g. PN, TE, IC etc.
    /// The field type will explain what that field describes, e.g. Survey, Navigation.
    /// The value will be the one received in the last update request.
    /// The time is the time the field was last set.
    /// </summary>
    public class nexusFields
    {
        //a collection of fields
        public System.Collections.Generic.List<nexusField> fields;

        // constructor
        public nexusFields()
        {
            fields = new System.Collections.Generic.List<nexusField>();
        }

        // add field to the collection
        public void addField(string fName, string fType, string fValue = "not-set", string fTime = "not-set")
        {
            // Duplicates are not checked, so adding an existing name leaves two entries and get
            // and set only ever reach the first.
            fields.Add(new nexusField(fName, fType, fValue, fTime));
        }

        /// <summary>
        /// Returns the first field whose name matches exactly, or null when none does; the Update
        /// methods use the null to decide whether to add the field.
        /// </summary>
        public nexusField get(string fieldName)
        {
            if (fields.Count > 0)
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].fieldName == fieldName)
                    {
                        return fields[i];
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// A null layout clears every flag; otherwise each flag becomes true exactly when the
        /// layout contains a field of that name.
        /// </summary>
        public void resetFieldInOverlayFlags(nexusOverlayLayout ax_layout)
        {
            for (int i = 0; i < fields.Count; i++)
            {
                if (ax_layout == null) fields[i].bFieldInOverlay = false;
                else
                {
                    if (ax_layout.contains(fields[i].fieldName)) fields[i].bFieldInOverlay = true;
                    else fields[i].bFieldInOverlay = false;
                }
            }
        }

        /// <summary>
        /// Updates the value and time of the first field with that name and returns true; returns
        /// false without adding anything when the name is unknown.
        /// </summary>
        public bool set(string fieldName, string fieldValue, string setTime)
        {
            if (fields.Count > 0)
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].fieldName == fieldName)
                    {
                        fields[i].fieldValue = fieldValue;
                        fields[i].fieldSetTime = setTime;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same lookup as the value overload, but only the overlay flag changes; the next
        /// resetFieldInOverlayFlags call overwrites it.
        /// </summary>
        public bool set(string fieldName, bool bFieldInOverlay)
        {
            if (fields.Count > 0)
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].fieldName == fieldName)
                    {
                        fields[i].bFieldInOverlay = bFieldInOverlay;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Lists names and types only, one CRLF-terminated line per field with the name padded to
        /// 32 characters, after a count header.
        /// </summary>
        public string FieldList()
        {
            string s = "Number of Fields: " + fields.Count.ToString();

            if (fields.Count > 0)
            {
                s = s + " :\r\n";
                for (int i = 0; i < fields.Count; i++)
                {
                    s = s + String.Format("{0,-32}", fields[i].fieldName) + " TYPE = " + fields[i].fieldType + "\r\n";
                }
            }

            return s;
        }

        /// <summary>
        /// Declared without override, so it hides Object.ToString and runs only when called through
        /// a nexusFields reference; each line uses the padded full form of nexusField.ToString.
        /// </summary>
        public string ToString()
        {
            string s = "Number of Fields: " + fields.Count.ToString();

            if (fields.Count > 0)
            {
                s = s + " :\r\n";
                for (int i = 0; i < fields.Count; i++)
                {
                    s = s + fields[i].ToString(false, true) + "\r\n";
                }
            }

            return s;
        }


        /// <summary>
        /// Copies field values into the bag under prefixed names and constructs a new bag with 256
        /// when the caller passes null. Because the bag is passed by ref, the caller's variable
        /// then holds the new bag, which is also returned.
        /// </summary>
        public qsrPropertyBag ToPropertyBag(ref qsrPropertyBag axProperties, bool bOnlyInOverlay=false, string sFieldPrefix="" )
        {
            if (axProperties == null)
            {
                axProperties = new qsrPropertyBag(256);
            }

            if (fields.Count > 0)
            {
               for (int i = 0; i < fields.Count; i++)
               {
                  // Equivalent to !bOnlyInOverlay || bFieldInOverlay: every field when the filter
                  // is off, only flagged ones when it is on.
                  if ( (!bOnlyInOverlay ) || 
                       ( bOnlyInOverlay && fields[i].bFieldInOverlay ) )

                     axProperties.add(sFieldPrefix+fields[i].fieldName, fields[i].fieldValue, false);
               }
            }

            return axProperties;
        }
            
        /// <summary>
        /// Produces name placeholders, never values; with formatting on and prefix A., a flagged
        /// field PN yields ${A.PN}. An empty collection gives an empty array.
        /// </summary>
        public string [] ToArray( bool bShowOverlayOnly=false, bool bAddFormatting=true, string sFieldPrefix="" )
        {
            System.Collections.Generic.List<string> tempList = new List<string>();

            if (fields.Count > 0)
            {
               for (int i = 0; i < fields.Count; i++)
               {
                  if (bShowOverlayOnly)
                  {
                     if (fields[i].bFieldInOverlay)
                        tempList.Add(fields[i].ToString(true, bAddFormatting, sFieldPrefix));
                  }
                  else
                     tempList.Add(fields[i].ToString(true, bAddFormatting, sFieldPrefix));
               }
            }

            return tempList.ToArray();
        }

       
    }
    

    //-----------------------------------------------------
    /// <summary>
    /// This structure holds a single line of an overlay layout. Each overlay line is character based,
    /// so the position and width are in characters and the overlay itself must hold instructions on how
    /// to convert these character offsets into pixels.
    /// </summary>
    public class nexusOverlayField
    {
        public string fieldName;
        /// <summary>
        /// Width and offsets are in characters, not pixels; the layout's set clamps negatives to
        /// zero and treats zero as keep-current.
        /// </summary>
        public int fieldWidth;
        public int fieldXOffset;
        public int fieldYOffset;
        private string fieldValue;

        public nexusOverlayField(string fName, int fWidth, int fXOffset, int fYOffset)
        {
            this.fieldName = fName;
            this.fieldWidth = fWidth;
            this.fieldXOffset = fXOffset;
            this.fieldYOffset = fYOffset;
            this.fieldValue = "";
        }

        public void setValue(string fValue)
        {
            this.fieldValue = fValue;
        }

        public string getValue(string fValue)
        {
            return this.fieldValue;
        }

        /// <summary>
        /// One padded row: name in 32 columns, width and X offset in 4 columns each, then the Y
        /// offset.
        /// </summary>
        public string ToString()
        {
            string s = String.Format("{0,-32}", this.fieldName) + " " +
                String.Format("{0,-4}", this.fieldWidth) + " " +
                String.Format("{0,-4}", this.fieldXOffset) + " " +
                this.fieldYOffset;

            return s;
        }
    }

    /// <summary>
    /// This structure holds a complete overlay layout. The overlay is what is drawn on top of a logo 
    /// so that each field appears at the correct position. Character based offsets make it easy to
    /// lay out text on top of the fixed size logos, giving us a character grid to work with.
    /// </summary>
    public class nexusOverlayLayout
    {
        //a collection of fields
        public System.Collections.Generic.List<nexusOverlayField> fields;

        // constructor
        public nexusOverlayLayout()
        {
            fields = new System.Collections.Generic.List<nexusOverlayField>();
        }

        /// <summary>
        /// Exact, case-sensitive match; resetFieldInOverlayFlags uses it to decide each field's
        /// overlay flag.
        /// </summary>
        public bool contains(string fieldName)
        {

            if (fields.Count > 0)
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].fieldName == fieldName)
                    {
                        return true;
                    }
                }

            }

            return false;
        }

        // add field to the collection
        public void addField(string fName, int fWidth = 0, int fXOffset = 0, int fYOffset = 0)
        {
            // No duplicate check here, so UpdateOverlayLayout calls get first and only adds when
            // it returns null.
            fields.Add(new nexusOverlayField(fName, fWidth, fXOffset, fYOffset));
        }

        // update field to the collection
        public void updateField(string fName, int fWidth = 0, int fXOffset = 0, int fYOffset = 0)
        {
            // Forwards to set, so the zero-means-unchanged rule applies and an unknown name is
            // silently ignored.
            this.set(fName, fWidth, fXOffset, fYOffset);
        }

        public int Count
        {
            get
            {
                return fields.Count;
            }
        }

        public nexusOverlayField get(string fieldName)
        {
            if (fields.Count > 0)
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].fieldName == fieldName)
                    {
                        return fields[i];
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// Out-of-range indexes, negative ones included, give null instead of throwing.
        /// </summary>
        public nexusOverlayField get(int index)
        {
            if ((index < fields.Count) && (index >= 0))
            {
                return fields[index];
            }

            return null;
        }

        /// <summary>
        /// Each nonzero argument replaces its value and a negative one stores zero, while zero
        /// leaves it untouched, so a literal 0 can never reset a value. E.g. set("PN", -5, 0, 3)
        /// gives width 0, an unchanged X offset and Y offset 3. Returns false when no field has the
        /// name.
        /// </summary>
        public bool set(string fieldName, int fWidth = 0, int fXOffset = 0, int fYOffset = 0)
        {
            if (fields.Count > 0)
            {
                for (int i = 0; i < fields.Count; i++)
                {
                    if (fields[i].fieldName == fieldName)
                    {
                        if (fWidth != 0)
                        {
                            if (fWidth < 0) fields[i].fieldWidth = 0;
                            else fields[i].fieldWidth = fWidth;

                        }
                        if (fXOffset != 0)
                        {
                            if (fXOffset < 0) fields[i].fieldXOffset = 0;
                            else fields[i].fieldXOffset = fXOffset;
                        }
                        if (fYOffset != 0)
                        {
                            if (fYOffset < 0) fields[i].fieldYOffset = 0;
                            else fields[i].fieldYOffset = fYOffset;
                        }
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Like ToString, but labels the columns WIDTH, XOFF and YOFF.
        /// </summary>
        public string FieldList()
        {
            string s = "Number of Overlay Fields: " + fields.Count.ToString();

            if (fields.Count > 0)
            {
                s = s + " :\r\n";
                for (int i = 0; i < fields.Count; i++)
                {
                    s = s + String.Format("{0,-32}", fields[i].fieldName) + " WIDTH = " + String.Format("{0,-4}", fields[i].fieldWidth) + " XOFF = " + String.Format("{0,-4}", fields[i].fieldXOffset) + " YOFF = " + String.Format("{0,-4}", fields[i].fieldYOffset) + "\r\n";
                }
            }

            return s;
        }

        /// <summary>
        /// Also hides Object.ToString; each line comes from nexusOverlayField.ToString.
        /// </summary>
        public string ToString()
        {
            string s = "Number of Overlay Fields: " + fields.Count.ToString();

            if (fields.Count > 0)
            {
                s = s + " :\r\n";
                for (int i = 0; i < fields.Count; i++)
                {
                    s = s + fields[i].ToString() + "\r\n";
                }
            }

            return s;
        }


    }
  //-----------------------------------------------------
}

// A strucutre to hold a nexus request. Ths structure does not know what the request holds, it just
// provides a means of accessing the arguments. The value of the element 'requestBlock' can hold the
// raw contents of the request. Details are also held about the number and values of the arguments sent.

namespace PelnoVo.NEXUS
{
    /// <summary>
    /// Holds a verb plus ordered name/value arguments; bDecoded, true by default, picks whether
    /// ToString lists the arguments or shows requestBlock as raw text.
    /// </summary>
    public class nexusServerRequest
    {
        public string requestVerb = "";
        public string requestBlock = "";
        public List<nexusServerRequestArgument> requestArguments;
        public bool bDecoded = true;

        public nexusServerRequest(string verb)
        {
            requestVerb = verb;
            requestArguments = new List<nexusServerRequestArgument>();
        }

        public void addArgument(string name, string value)
        {
            requestArguments.Add(new nexusServerRequestArgument(name, value));
        }

        /// <summary>
        /// Removes only the first argument with that name. List.Remove finds it by value equality
        /// of name and value, which first hits index i because earlier entries have other names.
        /// </summary>
        public bool removeArgument(string name)
        {
            if (requestArguments.Count > 0)
            {
                for (int i = 0; i < requestArguments.Count; i++)
                {
                    if (requestArguments[i].requestArgumentName == name)
                    {
                        requestArguments.Remove(requestArguments[i]);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first matching value, or as_default when the name is absent, including when
        /// the list is empty.
        /// </summary>
        public string get(string name, string as_default)
        {
            if (requestArguments.Count > 0)
            {
                for (int i = 0; i < requestArguments.Count; i++)
                {
                    if (requestArguments[i].requestArgumentName == name)
                    {
                        return requestArguments[i].requestArgumentValue;
                    }
                }
            }

            return as_default;
        }

        /// <summary>
        /// Adds each unknown argument name as a field whose type is the argument's value, leaving
        /// the field value and time not-set; known names are untouched. Returns true only if at
        /// least one field was added, and a null ax_fields is replaced through ref.
        /// </summary>
        public bool UpdateFieldsFromAvailable(ref nexusFields ax_fields)
        {
            bool bUpdated = false;

            if (ax_fields == null)
            {
                ax_fields = new nexusFields();
            }

            for (int i = 0; i < requestArguments.Count; i++)
            {
                if (ax_fields.get(requestArguments[i].requestArgumentName) == null)
                {
                    ax_fields.addField(requestArguments[i].requestArgumentName, requestArguments[i].requestArgumentValue);
                    bUpdated = true;
                }
                else
                {
                    // nothing to do
                }
            }

            return bUpdated;
        }

        /// <summary>
        /// Registers unknown names as Survey fields without storing any value, so their value and
        /// time stay not-set until UpdateFieldValues runs.
        /// </summary>
        public bool UpdateFieldsFromUpdate(ref nexusFields ax_fields)
        {
            bool bUpdated = false;

            if (ax_fields == null)
            {
                ax_fields = new nexusFields();
            }

            for (int i = 0; i < requestArguments.Count; i++)
            {
                if (ax_fields.get(requestArguments[i].requestArgumentName) == null)
                {
                    ax_fields.addField(requestArguments[i].requestArgumentName, "Survey");
                    bUpdated = true;
                }
                else
                {
                    // nothing to do
                }
            }

            return bUpdated;
        }

        /// <summary>
        /// Adds unknown names as Survey fields, then stores each HTML-decoded value with sTime.
        /// Returns true whenever the request has any argument, even if no value changed, and false
        /// for an empty request.
        /// </summary>
        public bool UpdateFieldValues(ref nexusFields ax_fields, string sTime, nexusOverlayLayout ax_layout = null)
        {
            bool bUpdated = false;
            bool bFieldAdded = false;

            if (ax_fields == null)
            {
                ax_fields = new nexusFields();
            }

            // Flags are recomputed from the layout first, so fields that existed before this call
            // reflect the current layout even when nothing is added.
            ax_fields.resetFieldInOverlayFlags(ax_layout);

            for (int i = 0; i < requestArguments.Count; i++)
            {
                nexusField field = ax_fields.get(requestArguments[i].requestArgumentName);
                if (field == null)
                {
                    ax_fields.addField(requestArguments[i].requestArgumentName, "Survey");
                    bFieldAdded = true;
                }

                String decodedStr = "";
                try
                {
                    // Values may arrive HTML encoded, so "&amp;" is stored as "&"; if decoding
                    // throws, the raw value is kept.
                    decodedStr = HttpUtility.HtmlDecode(requestArguments[i].requestArgumentValue);
                }
                catch
                {
                    decodedStr = requestArguments[i].requestArgumentValue;
                }

                // This cannot miss, because the name was either found or added just above.
                ax_fields.set(requestArguments[i].requestArgumentName, decodedStr, sTime);

                bUpdated = true;
            }

            // New fields start with the flag false, so a second pass is needed to flag those the
            // layout contains.
            if (bFieldAdded) ax_fields.resetFieldInOverlayFlags(ax_layout);

            return bUpdated;
        }


       
        /// <summary>
        /// Treats each argument as a field name and a Y offset in characters; width and X offset
        /// are passed as 0, which set leaves unchanged. Returns true for any argument, so an empty
        /// request returns false.
        /// </summary>
        public bool UpdateOverlayLayout (ref nexusOverlayLayout ax_layout)
        {
            bool bUpdated = false;

            if (ax_layout == null)
            {
                ax_layout = new nexusOverlayLayout();
            }

            for (int i = 0; i < requestArguments.Count; i++)
            {
                if (ax_layout.get(requestArguments[i].requestArgumentName) == null)
                {
                    int iY=0;
                    try
                    {
                       // A value that is not an integer leaves iY at 0, so a new field gets Y
                       // offset 0.
                       iY = Convert.ToInt32(requestArguments[i].requestArgumentValue); 
                    }
                    catch {}                    
                    
                    ax_layout.addField(requestArguments[i].requestArgumentName, 0, 0, iY);
                    bUpdated = true;
                }
                else
                {
                    int iY=0;
                    try
                    {
                       iY = Convert.ToInt32(requestArguments[i].requestArgumentValue); 
                    }
                    catch {}      

                    // With iY 0, whether from 0 or from an unparsable value, set changes nothing,
                    // and a negative iY becomes 0.
                    ax_layout.updateField(requestArguments[i].requestArgumentName, 0, 0, iY);
                    bUpdated = true;
                }
            }

            return bUpdated;
        }

        public string ToString()
        {
            string s = "Verb='" + this.requestVerb + "' No.Args=" + this.requestArguments.Count.ToString();
            if (this.bDecoded)
            {
                if (this.requestArguments.Count > 0)
                {
                    s = s + " :\r\n";
                    for (int i = 0; i < this.requestArguments.Count; i++)
                    {
                        s = s + " " + this.requestArguments[i].requestArgumentName + "='" + this.requestArguments[i].requestArgumentValue + "'\r\n";
                    }
                }
            }
            else
            {
                // When bDecoded is false the argument list is skipped and only the raw
                // requestBlock is appended, though the count still reflects requestArguments.
                s = s + " : RAW : " + requestBlock;
            }
            return s;
        }
    }
}
