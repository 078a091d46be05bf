/*
 * WPF window for picking Revit elements in order, numbering them and keeping the list as CSV. The
 * elementIds field is the shared state: Add appends picks to it and rebuilds every grid row from
 * it, New clears it first, Load replaces it with the ids read from a file, and Delete removes the
 * deleted rows' ids. Grid rows live in an ObservableCollection set as Source of the
 * ItemCollectionViewSourceRevit resource. Selecting a row selects its element in Revit; hide and
 * unhide act on the selected row's element in the active view.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Application = Autodesk.Revit.ApplicationServices.Application;
using System.Collections.Generic;
using PickElementsByOrder.Models;
using Autodesk.Revit.UI.Selection;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using System.Linq;
using System.ComponentModel;
using PickElementsByOrder.ModelView;
using System.Data;
using System.Text;
using System.Reflection;
using System.Collections;
using Ookii.Dialogs.Wpf;

namespace PickElementsByOrder
{
    public partial class PickElementPanel : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Taken from the document active when the window opens; later document switches in Revit
        /// do not change them.
        /// </summary>
        private readonly Document _doc;
        private readonly UIDocument _uiDoc;
        private readonly Application _app;

        public event PropertyChangedEventHandler PropertyChanged;

        public string DefaultFamilyPath { get; set; }
       
        public List<PersonModel> UpdataPerson { get; set; }      
        public List<RevitElements> ElementListForExport { get; set; }

        /// <summary>
        /// Picked ids in pick order; grid numbering follows this order, and duplicates stay as
        /// separate rows.
        /// </summary>
        private List<ElementId> elementIds = new List<ElementId>();
        public PickElementPanel(UIApplication uiApp)
        {
            _uiDoc = uiApp.ActiveUIDocument;
            _doc = _uiDoc.Document;
            _app = _doc.Application;
            InitializeComponent();
            // Wired here so each row selection also selects the element in Revit.
            dataGridElements.SelectionChanged += dataGridElements_SelectionChanged;
        }

        #region Cell button
        /// <summary>
        /// Starts a new list: forgets the earlier picks, then picks as Add does.
        /// </summary>
        private void Click_new_Click(object sender, RoutedEventArgs e)
        {
            elementIds.Clear();
            Click_add_Click(sender, e);
        }

        /// <summary>
        /// Numbers every id in elementIds from the start number with the text prefix: prefix "L-",
        /// start 5 and three ids give L-5, L-6, L-7. The new collection replaces the grid's source,
        /// so earlier rows are rebuilt, not kept.
        /// </summary>
        private void Click_add_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<RevitElements> collectionElements = new ObservableCollection<RevitElements>();

            string strNumExpression = textStartNum.Text;
            // Checked before picking, so a start number that is not a whole number costs no picks.
            if (!int.TryParse(strNumExpression, out _))
            {
                MessageBox.Show("Please Enter A Whole Start Number");
                return;
            }
            Selection selectedObjects = _uiDoc.Selection;
            bool IsPickNotCancel = true;
            // Picks until PickObject throws, as it does when the user cancels; any exception ends
            // picking and keeps the earlier picks.
            while (IsPickNotCancel)
            {
              
                try
                {
                   // pick and add to elementIds
                    Reference pickedObject = selectedObjects.PickObject(ObjectType.Element);
                    // elementIds is a field, so the new picks follow the earlier ones and the
                    // whole list is numbered again from the start.
                    elementIds.Add(pickedObject.ElementId);
                }
                catch (Exception)
                {
                    IsPickNotCancel = false;                  
                }
            }
            // create data   
            string prefix = textPrefix.Text;
            // Cannot throw here, as TryParse accepted the same text above.
            int startNum = Convert.ToInt32(strNumExpression);
            foreach (ElementId id in elementIds)
            {
                RevitElements revitElements = new RevitElements();
                // String concatenation, so "A" and 7 give "A7", and an empty prefix gives just the
                // number.
                revitElements.PickedNum = prefix + startNum;
                // Every id must still resolve to an element in _doc, since each column reads
                // through GetElement(id).
                revitElements.ElementId = _uiDoc.Document.GetElement(id).Id.IntegerValue.ToString();
                // The element's API class name, such as Wall or FamilyInstance.
                revitElements.FamilyName = _uiDoc.Document.GetElement(id).GetType().Name;
                var typeId = _uiDoc.Document.GetElement(id).GetTypeId();
                // Elements without a type return InvalidElementId, GetElement returns null and
                // the type stays empty.
                revitElements.FamilyType = _uiDoc.Document.GetElement(typeId)?.Name;
                revitElements.ElementGUID = _uiDoc.Document.GetElement(id).UniqueId;
                collectionElements.Add(revitElements);
                startNum = startNum + 1;
            }
            // item souce
            CollectionViewSource itemCollectionViewSourceRevit = (CollectionViewSource) FindResource("ItemCollectionViewSourceRevit");
            itemCollectionViewSourceRevit.Source = collectionElements;
        }
        #endregion


        # region Method 
        /// <summary>
        /// Builds one string-typed column per public instance property of T, named after it, and
        /// one row per item with the property values in the same order; for RevitElements that is
        /// five columns.
        /// </summary>
        public DataTable ToDataTable<T>(List<T> items)
        {
            DataTable dataTable = new DataTable(typeof(T).Name);
            //Get all the properties
            PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo prop in Props)
            {
                //Setting column names as Property names
                dataTable.Columns.Add(prop.Name);
            }
            foreach (T item in items)
            {
                var values = new object[Props.Length];
                for (int i = 0; i < Props.Length; i++)
                {
                    //inserting property values to datatable rows
                    values[i] = Props[i].GetValue(item, null);
                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }

        /// <summary>
        /// Fills the grid from a CSV file that Export wrote; Add and Delete go on from its rows.
        /// </summary>
        private void Click_load_Click(object sender, RoutedEventArgs e)
        {
            // Only .csv files are offered; a cancelled dialog leaves the grid and elementIds
            // unchanged.
            OpenFileDialog openFileDialog = new OpenFileDialog { Filter = "CSV files (*.csv)|*.csv" };
            if (openFileDialog.ShowDialog() != true)
            {
                return;
            }
            ObservableCollection<RevitElements> collectionElements = new ObservableCollection<RevitElements>();
            // Skips the header row that ExportCSV writes; cells come back as text in its column order.
            foreach (object[] row in ImportCSV(openFileDialog.FileName).Cast<object[]>().Skip(1))
            {
                RevitElements revitElements = new RevitElements();
                // ImportCSV turns numeric cells into int or double and blanks into null;
                // Convert.ToString turns them back, so "12" stays "12" and a blank cell becomes an
                // empty string.
                revitElements.PickedNum = Convert.ToString(row[0]);
                revitElements.ElementId = Convert.ToString(row[1]);
                revitElements.FamilyName = Convert.ToString(row[2]);
                revitElements.FamilyType = Convert.ToString(row[3]);
                revitElements.ElementGUID = Convert.ToString(row[4]);
                collectionElements.Add(revitElements);
            }
            CollectionViewSource itemCollectionViewSourceRevit = (CollectionViewSource) FindResource("ItemCollectionViewSourceRevit");
            itemCollectionViewSourceRevit.Source = collectionElements;
            // Replaces the picks with the loaded ids, so a later Add numbers the loaded rows and
            // new picks together; int.Parse needs every ElementId cell to be a whole number.
            elementIds = collectionElements.Select(revitElements => new ElementId(int.Parse(revitElements.ElementId))).ToList();
        }

       
        #endregion

        #region Click
       

        /// <summary>
        /// Removes the selected rows, and their ids from elementIds so that Add does not bring
        /// them back.
        /// </summary>
        private void Click_del_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when no row is selected.
            if (this.dataGridElements.SelectedIndex == -1)
            {
                MessageBox.Show("Please Select At least One Item");
                return;
            }
            CollectionViewSource itemCollectionViewSourceRevit = (CollectionViewSource) FindResource("ItemCollectionViewSourceRevit");
            ObservableCollection<RevitElements> collectionElements = (ObservableCollection<RevitElements>) itemCollectionViewSourceRevit.Source;
            // Copied first, as removing a row changes SelectedItems; the grid's blank new-item row
            // is no RevitElements and is passed over.
            foreach (RevitElements selectedRevit in this.dataGridElements.SelectedItems.OfType<RevitElements>().ToList())
            {
                collectionElements.Remove(selectedRevit);
                // Find returns the first id with matching integer text, or null when none matches,
                // and Remove(null) then just returns false; one row removes one id even if the
                // list holds it twice.
                elementIds.Remove(elementIds.Find(id => id.IntegerValue.ToString() == selectedRevit.ElementId));
            }
        }

        private void Click_hide_Click(object sender, RoutedEventArgs e)
        {
           
                try
                {
                    int selectedIndex = this.dataGridElements.SelectedIndex;
                    if (selectedIndex == -1)
                    {
                     MessageBox.Show("Please Select At least One Item");
                     return; 
                    }

                    // Only the first selected row is used, and the element is found by its
                    // UniqueId rather than by the ElementId column.
                    RevitElements selectedRevit = this.dataGridElements.SelectedItem as RevitElements;
                     ICollection<ElementId> IDs = new List<ElementId>();
                     ElementId elementId = this._doc.GetElement(selectedRevit.ElementGUID).Id;
                     IDs.Add(elementId);
                    // Called without a transaction, unlike UnhideElements below; it sets the
                    // view's temporary hide state.
                    _uiDoc.ActiveView.HideElementsTemporary(IDs);
                }
                catch (Exception)
                {
                    // Rethrows unchanged, keeping the original stack trace.
                    throw;
                }




            
        }

        /// <summary>
        /// Mirror of hide for the selected row; UnhideElements changes the view, so it runs in a
        /// transaction.
        /// </summary>
        private void Click_unhide_Click(object sender, RoutedEventArgs e)
        {
            
                try
                {
                    int selectedIndex = this.dataGridElements.SelectedIndex;
                    if (selectedIndex == -1)
                    {
                        MessageBox.Show("Please Select At least One Item");
                        return;
                    }

                    RevitElements selectedRevit = this.dataGridElements.SelectedItem as RevitElements;
                    ICollection<ElementId> IDs = new List<ElementId>();
                    ElementId elementId = this._doc.GetElement(selectedRevit.ElementGUID).Id;
                    IDs.Add(elementId);
                    // If UnhideElements throws, disposing the started transaction without Commit
                    // rolls it back.
                    using (Transaction transaction = new Transaction(_doc, "Unhide"))
                    {
                        transaction.Start();
                        _uiDoc.ActiveView.UnhideElements(IDs);
                        transaction.Commit();
                    }
                }
                catch (Exception)
                {
                    throw;
                }
        }

        private void Click_export_Click(object sender, RoutedEventArgs e)
        {
            // Items.Count includes the grid's blank new-item row, so the loop writes Count - 1
            // rows: three picks give Count 4 and rows 0 to 2.
            int index = this.dataGridElements.Items.Count;
           
            List<RevitElements> revitElements = dataGridElements.Items.OfType<RevitElements>().ToList();

          
            List<string[]> convertedList = new List<string[]>();
            // Same column order that Load reads back by position.
            string[] header = { "PickedNum", "ElementId", "FamilyName", "FamilyType", "ElementGUID" };
            convertedList.Add(header);
            for (int i = 0; i < index -1 ; i++)
            {
                //RevitElements convert from the object type
                RevitElements revitCase = revitElements[i];
                string[] row = { revitCase.PickedNum, revitCase.ElementId, revitCase.FamilyName, revitCase.FamilyType, revitCase.ElementGUID };
                convertedList.Add(row);
            }
            string folderPath = this.textPath.Text;
            // An empty path box falls back to the user's Documents folder.
            if (folderPath == string.Empty)
            {
                string directory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                ExportCSV(directory, convertedList);
                MessageBox.Show(" CSV File Has Successfully Exported To ..\\MyDocuments");
            }
            else
            {
                ExportCSV(folderPath, convertedList);
                MessageBox.Show(" CSV File Has Successfully Exported To Your Assigned Path");
            }
          
        }
        #region Method of Impor-Export Csv file data table
        /// <summary>
        /// Writes each array as one comma-joined line to a new file in the folder filePath, named
        /// with the time to the minute; a second export in the same minute uses the same name, and
        /// StreamWriter overwrites that file.
        /// </summary>
        public static void ExportCSV(string filePath, List<string[]> data)
        {

            //Get current date time as string in file name
            string datetime = DateTime.Now.ToString("yyyyMMddHHmm");
            using (StreamWriter writer = new StreamWriter(Path.Combine(filePath, "Elements_Selected_By_Order_" + datetime + ".csv")))
            {
                foreach (string[] line in data)
                {
                    int i = 0;
                    foreach (string v in line)
                    {
                        writer.Write(v);
                        // The separator goes only between cells: ["a","b","c"] becomes a,b,c with
                        // no trailing comma.
                        if (++i < line.Length)
                            writer.Write(",");
                    }
                    writer.WriteLine();
                }
            }
        }

        /// <summary>
        /// Reads each line, splits it on commas and types each cell: blank or whitespace gives
        /// null, text with a dot is parsed as double, other text as int, so "12" gives 12 and "1.5"
        /// gives 1.5. Shorter rows are then padded with null to the width of the widest row.
        /// </summary>
        public static IList ImportCSV(string filePath, bool transpose = false)
        {
            // An empty or null path throws before any file is opened.
            if (String.IsNullOrEmpty(filePath))
            {
                throw new FileNotFoundException();
            }
            List<object[]> list = new List<object[]>();
            int maxColumnCount = 0;

            // FileShare.ReadWrite lets the file be read while another program has it open for
            // writing; disposing the reader also closes this stream.
            FileStream fileStreamData = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            using (StreamReader sDataPoints = new StreamReader(fileStreamData))
            {
                while (!sDataPoints.EndOfStream)
                {
                    // Split does no quote handling, so a comma inside a value makes two cells.
                    string[] columns = sDataPoints.ReadLine().Split(',');
                    int i = 0;
                    object[] row = new object[columns.Length];
                    foreach (var v in columns)
                    {
                        try
                        {
                            if (String.IsNullOrEmpty(v) || String.IsNullOrWhiteSpace(v))
                                row[i] = null;
                            else if (v.Contains("."))
                                row[i] = Double.Parse(v);
                            else
                                row[i] = Convert.ToInt32(v);
                        }
                        catch (Exception)
                        {
                            // Convert.ToInt32 and Double.Parse throw on text such as "Wall" or an
                            // overlong number, and the raw text is kept instead.
                            row[i] = v;
                        }
                        i++;
                    }
                    maxColumnCount = Math.Max(maxColumnCount, row.Length);
                    list.Add(row);
                }

            }
            for (int i = 0; i < list.Count(); i++)
            {
                int columnCount = list[i].Count();

                // Example: when the widest row has 5 cells, a 3-cell row is copied into a new
                // 5-cell array with the last two set to null.
                if (columnCount < maxColumnCount)
                {
                    object[] row = new object[maxColumnCount];
                    Array.Copy(list[i], row, columnCount);
                    for (int j = columnCount; j < maxColumnCount; j++)
                    {
                        row[j] = null;
                    }
                    list[i] = row;
                }
            }

            return list;
        }


        /// <summary>
        /// Needs ItemsSource to be a DataView; appends the table as UTF-8 CSV text to docPath,
        /// creating the file first if needed, and each call appends a new header line as well.
        /// </summary>
        private void SaveToCSV(string docPath)
        {
            DataTable table = ((DataView)this.dataGridElements.ItemsSource).ToTable();
            string tables = WriteDataTable(table);

            if (!File.Exists(docPath))
            {
                File.Create(docPath).Close();
            }
            File.AppendAllText(docPath, tables, Encoding.UTF8);

        }

        private string WriteDataTable(DataTable dataTable)
        {
            string tempstring = "";
            // DataTable column names are unique, so comparing names finds only the last column,
            // which ends the line with \n; the table needs at least one column, or Columns[Count -
            // 1] throws.
            string lastColumn = dataTable.Columns[dataTable.Columns.Count - 1].ColumnName;
            foreach (DataColumn dataColumn in dataTable.Columns)
            {
                if (lastColumn != dataColumn.ColumnName)
                {
                    tempstring += dataColumn.ColumnName + ",";
                }
                else
                {
                    tempstring += dataColumn.ColumnName + "\n";
                }
            }
            foreach (DataRow dataRow in dataTable.Rows)
            {
                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    if (lastColumn != dataColumn.ColumnName)
                    {
                        // Values are written through ToString without quoting; columns A, B, C
                        // with row 1, 2, 3 give "A,B,C\n1,2,3\n".
                        tempstring += dataRow[dataColumn].ToString() + ",";
                    }
                    else
                    {
                        tempstring += dataRow[dataColumn].ToString() + "\n";
                    }
                }
            }
            return tempstring;
        }



        /// <summary>
        /// Builds CSV text in which commas inside names and values become semicolons, so each value
        /// stays one cell and "a,b" is written as a;b. Rows are joined by Environment.NewLine, with
        /// none after the last row.
        /// </summary>
        public StringBuilder ConvertDataTableToCsvFile(DataTable dtData)
        {
            StringBuilder sb = new StringBuilder();

            //Convert to CSV file format

            // code to declare header of CSV file  

            for (int i = 0; i < dtData.Columns.Count; i++)
            {
                if (i == dtData.Columns.Count - 1)
                    sb.Append(dtData.Columns[i].ColumnName.Replace(",", ";"));
                else
                    sb.Append(dtData.Columns[i].ColumnName.Replace(",", ";") + ',');
            }

            //Append new line character. 
            sb.Append(Environment.NewLine);

            //code to store line by line content in csv file  
            for (int i = 0; i < dtData.Rows.Count; i++)
            {
                for (int j = 0; j < dtData.Columns.Count; j++)
                {
                    if (j == dtData.Columns.Count - 1)
                        sb.Append(dtData.Rows[i][j].ToString().Replace(",", ";"));
                    else
                        sb.Append(dtData.Rows[i][j].ToString().Replace(",", ";") + ',');
                }
                if (i != dtData.Rows.Count - 1)
                    sb.Append(Environment.NewLine);
            }

            return sb;
        }


        /// <summary>
        /// Overwrites filePath with the builder's text followed by one line break from WriteLine.
        /// </summary>
        public void SaveData(StringBuilder data, string filePath)
        {

            using (StreamWriter streamWriter = new StreamWriter(filePath))
            {
                streamWriter.WriteLine(data);
            }
        }


        /// <summary>
        /// Writes one line per string to a fixed file name in docPathOut, replacing an earlier file
        /// of that name.
        /// </summary>
        public static void ExportToCSV(List<string> listData, string docPathOut)
        {

            using (StreamWriter writer = new StreamWriter(Path.Combine(docPathOut, "Elements_Selected_By_Order.csv")))
            {
                foreach (string line in listData)
                    writer.WriteLine(line);
            }

        }





        #endregion
        #endregion


        #region Click-Selected Path
       

        /// <summary>
        /// The chosen folder fills both the path box, which Export reads, and DefaultFamilyPath; a
        /// cancelled dialog changes neither.
        /// </summary>
        private void Click_selectPath_Click(object sender, RoutedEventArgs e)
        {
          
            var folderBrowserDialog = new VistaFolderBrowserDialog();
            bool? result = folderBrowserDialog.ShowDialog();
            if (result == true)
            {
                this.textPath.Text = folderBrowserDialog.SelectedPath;
                this.DefaultFamilyPath = folderBrowserDialog.SelectedPath;
            }
        }
        #endregion



        /// <summary>
        /// CurrentItem is not a RevitElements for the blank new-item row and is null when nothing
        /// is current; both cases return early.
        /// </summary>
        private void dataGridElements_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                RevitElements selectedRevit = this.dataGridElements.CurrentItem as RevitElements;
                if (selectedRevit == null)
                {
                    return;
                }
                // Replaces the Revit selection with this row's element.
                ShowElement(_uiDoc, selectedRevit.ElementId);
            }
            catch (Exception)
            {
                throw;
            }
            
        }

        /// <summary>
        /// Yields the selected rows whose row containers exist; ContainerFromItem gives null for
        /// rows not generated, for example rows scrolled out of view under virtualization, and
        /// those are skipped.
        /// </summary>
        private IEnumerable<DataGridRow> GetDataGridRows(DataGrid grid)
        {
            var itemsSource = grid.ItemsSource as IEnumerable;
            if (null == itemsSource) yield break;
            foreach (var item in itemsSource)
            {
                var row = grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                if (null != row && row.IsSelected) yield return row;
            }
        }

        /// <summary>
        /// Parses each row's ElementId text and makes the whole set the Revit selection, replacing
        /// what was selected before.
        /// </summary>
        public static void ShowElements(UIDocument _uiDoc, List<RevitElements> elements)
        {
            ICollection<ElementId> elementIds = new List<ElementId>();
            foreach (var elementData in elements)
            {
                int elementNumber = Convert.ToInt32(elementData.ElementId);
                ElementId elementId = new ElementId(elementNumber);
                elementIds.Add(elementId);
            }
            _uiDoc.Selection.SetElementIds(elementIds);
        }

        public static void ShowElement(UIDocument _uiDoc, string eleId)
        {
            // int.Parse throws if the text is not a whole number, such as a blank id.
            int elementNumber = int.Parse(eleId);
            ICollection<ElementId> elementIds = new List<ElementId>();
            ElementId elementId = new ElementId(elementNumber);
            elementIds.Add(elementId);
            _uiDoc.Selection.SetElementIds(elementIds);
        }

        private void dataGridElements_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                RevitElements selectedRevit = this.dataGridElements.SelectedItems as RevitElements;
                List<string> ids = new List<string>();
                int intId = int.Parse(selectedRevit.ElementId);
                ElementId elementId = new ElementId(intId);
                ids.Add(selectedRevit.ElementId);
            }
            catch (Exception)
            {
                throw;
            }
       
        }
    }
}
