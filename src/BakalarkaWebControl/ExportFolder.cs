/*
 * Builds a flat list of every folder in the document libraries of the "knihovna" subweb.
 * GetAllFolders adds one entry per library root, then FindSubFolder walks its subfolders
 * depth-first, adding each folder before its children. A library Docs holding A (with B inside)
 * and C therefore yields Docs, A, B, C. All entries go into one instance ArrayList that is not
 * cleared between calls.
 */
using System;
using System.Collections;
using Microsoft.SharePoint;

namespace BakalarkaWebControl
{
    public class ExportFolder
    {
        ArrayList folderArrayList = new ArrayList();
        
        protected SPWeb ConnectLibrary()
        {
            SPSite targetSite = SPContext.Current.Site;
            SPWebCollection targetWebs = targetSite.AllWebs;
            SPWeb targetWeb = targetWebs["knihovna"];

            return targetWeb;
        }

        protected void FindSubFolder(SPFolder folder)
        {
            if (folder.SubFolders.Count > 0)
            {
                SPFolderCollection subFolderColl = folder.SubFolders;
                foreach (SPFolder spFolder in subFolderColl)
                {
                    // Folders named Forms are skipped together with everything under them.
                    if (spFolder.Name != "Forms")
                    {
                        folderArrayList.Add(new FolderInfo(spFolder.Name, spFolder.ParentFolder.Name, spFolder.Files.Count, spFolder.Url));
                        FindSubFolder(spFolder);
                    }
                }
            }
        }

        public FolderInfo[] GetAllFolders()
        {
            using (SPWeb targetWeb = ConnectLibrary())
            {
                SPListCollection lists = targetWeb.Lists;

                foreach (SPList list in lists)
                {
                    if (list.BaseTemplate.ToString() == "DocumentLibrary")
                    {
                        // Root entries use the library title and "/" as the parent.
                        folderArrayList.Add(new FolderInfo(list.Title, "/", list.RootFolder.Files.Count, list.RootFolder.Url));
                        FindSubFolder(list.RootFolder);
                    }
                }

                return (FolderInfo[])folderArrayList.ToArray(typeof(FolderInfo));
            }
        }
    }
}
