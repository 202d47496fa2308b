/*
 * Rewrites a campaign's HTML so each resolvable img src names a stored CampaignImage, and keeps
 * that campaign's CampaignImages set on the context in step with those references.
 * SyncCampaignImages loads the existing rows and indexes them by file name and by content ID. Each
 * img is then matched in order: an existing row by cid: or bare name, a local file already seen in
 * this pass, a temp copy of an existing row, or a new row read from disk. Afterwards rows no
 * longer referenced are removed. The method only calls Add and RemoveRange on the context and
 * never saves it. ExtractReferencedImageKeys classifies src values the same way without touching
 * the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HtmlAgilityPack;

namespace VirtualMailer.Services
{
    internal static class CampaignImageSyncService
    {
        internal static string SyncCampaignImages(ZenvaNoMailerEntities db, int campaignId, string html)
        {
            // A null context throws at once, before the HTML is looked at.
            if (db == null)
            {
                throw new ArgumentNullException("db");
            }

            // A null html is treated like empty markup, so it also clears every stored image of
            // the campaign.
            string sourceHtml = html ?? string.Empty;
            // This list is materialized in memory, and rows added in the loop are appended to it
            // so the final stale check sees them too.
            List<CampaignImage> existingImages = db.CampaignImages
                .Where(ci => ci.CampaignID == campaignId)
                .ToList();

            // Blank markup references nothing, so every existing image is removed and an empty
            // string is returned, not whitespace.
            if (string.IsNullOrWhiteSpace(sourceHtml))
            {
                if (existingImages.Count > 0)
                {
                    db.CampaignImages.RemoveRange(existingImages);
                }

                return string.Empty;
            }

            HtmlDocument document = new HtmlDocument();
            document.OptionFixNestedTags = true;
            document.LoadHtml(sourceHtml);

            // SelectNodes returns null rather than an empty collection when no img has a src,
            // which is why both cases are checked.
            HtmlNodeCollection imageNodes = document.DocumentNode.SelectNodes("//img[@src]");
            if (imageNodes == null || imageNodes.Count == 0)
            {
                if (existingImages.Count > 0)
                {
                    db.CampaignImages.RemoveRange(existingImages);
                }

                // Even with no images, the markup is returned through the same body extraction as
                // a normal sync.
                return GetNormalizedHtml(document);
            }

            // Rows that share a file name, ignoring case, collapse to the first one for lookups.
            // The others are still kept by the stale check, because that check compares names.
            Dictionary<string, CampaignImage> existingByFileName = existingImages
                .Where(ci => !string.IsNullOrWhiteSpace(ci.FileName))
                .GroupBy(ci => ci.FileName, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);

            // Rows with a blank ContentID are left out here and can only be found by file name.
            Dictionary<string, CampaignImage> existingByContentId = existingImages
                .Where(ci => !string.IsNullOrWhiteSpace(ci.ContentID))
                .GroupBy(ci => ci.ContentID, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);

            // Every name added here protects the matching rows from removal at the end of the
            // method.
            HashSet<string> referencedFileNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Lets several img tags that point at the same local file share one row, instead of
            // each creating its own copy.
            Dictionary<string, CampaignImage> tempPathMappings = new Dictionary<string, CampaignImage>(StringComparer.OrdinalIgnoreCase);

            foreach (HtmlNode imageNode in imageNodes)
            {
                // Entities such as &amp; are decoded before matching, so lookups see the literal
                // URL characters.
                string originalSrc = HtmlEntity.DeEntitize(
                    imageNode.GetAttributeValue("src", string.Empty)).Trim();

                if (string.IsNullOrWhiteSpace(originalSrc))
                {
                    continue;
                }

                CampaignImage matchedImage;
                // This step handles only cid: references and relative names. External URLs and
                // local paths fail it and fall through.
                if (TryResolveExistingImage(originalSrc, existingByFileName, existingByContentId, out matchedImage))
                {
                    // A reused row with a blank ContentID gets its file name as ContentID, so
                    // later cid: lookups can find it.
                    NormalizeExistingImage(matchedImage);
                    imageNode.SetAttributeValue("src", matchedImage.FileName);
                    referencedFileNames.Add(matchedImage.FileName);
                    continue;
                }

                string localPath;
                // Sources that are not local paths (external URLs, data URIs, unmatched names) or
                // whose file is missing are left unchanged. They protect no row from removal.
                if (!TryGetLocalPath(originalSrc, out localPath) || !File.Exists(localPath))
                {
                    continue;
                }

                CampaignImage mappedImage;
                if (tempPathMappings.TryGetValue(localPath, out mappedImage))
                {
                    imageNode.SetAttributeValue("src", mappedImage.FileName);
                    referencedFileNames.Add(mappedImage.FileName);
                    continue;
                }

                // A temp editor copy whose file name matches an existing row reuses that row
                // rather than reading the file again.
                if (TryMatchTempImage(localPath, existingByFileName, out matchedImage))
                {
                    NormalizeExistingImage(matchedImage);
                    imageNode.SetAttributeValue("src", matchedImage.FileName);
                    referencedFileNames.Add(matchedImage.FileName);
                    tempPathMappings[localPath] = matchedImage;
                    continue;
                }

                // If the file cannot be read, File.ReadAllBytes throws and the whole sync stops
                // with the context partly changed.
                CampaignImage addedImage = CreateCampaignImage(campaignId, localPath, existingByFileName);
                db.CampaignImages.Add(addedImage);
                existingImages.Add(addedImage);
                // The new row is registered in both indexes so that later tags and later
                // uniqueness checks see its name. Its ContentID equals its FileName.
                existingByFileName[addedImage.FileName] = addedImage;
                existingByContentId[addedImage.ContentID] = addedImage;
                tempPathMappings[localPath] = addedImage;

                imageNode.SetAttributeValue("src", addedImage.FileName);
                referencedFileNames.Add(addedImage.FileName);
            }

            // Rows with a blank FileName never count as stale, and rows added in this pass always
            // count as referenced.
            List<CampaignImage> staleImages = existingImages
                .Where(ci => !string.IsNullOrWhiteSpace(ci.FileName) && !referencedFileNames.Contains(ci.FileName))
                .ToList();

            if (staleImages.Count > 0)
            {
                db.CampaignImages.RemoveRange(staleImages);
            }

            return GetNormalizedHtml(document);
        }

        /// <summary>
        /// Returns cid values, the file names of local paths, and the last segment of relative
        /// references, for example "cid:logo.png" to "logo.png" and "img/b.png?v=2" to "b.png".
        /// External sources add nothing. The set ignores case, so repeated keys appear once.
        /// </summary>
        internal static HashSet<string> ExtractReferencedImageKeys(string html)
        {
            HashSet<string> distinctKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(html))
            {
                return distinctKeys;
            }

            HtmlDocument document = new HtmlDocument();
            document.OptionFixNestedTags = true;
            document.LoadHtml(html);

            HtmlNodeCollection imageNodes = document.DocumentNode.SelectNodes("//img[@src]");
            if (imageNodes == null)
            {
                return distinctKeys;
            }

            foreach (HtmlNode imageNode in imageNodes)
            {
                string src = HtmlEntity.DeEntitize(
                    imageNode.GetAttributeValue("src", string.Empty)).Trim();

                if (string.IsNullOrWhiteSpace(src))
                {
                    continue;
                }

                if (src.StartsWith("cid:", StringComparison.OrdinalIgnoreCase))
                {
                    // Substring(4) removes the "cid:" prefix; a bare "cid:" yields nothing and is
                    // skipped.
                    string contentId = src.Substring(4).Trim();
                    if (!string.IsNullOrWhiteSpace(contentId))
                    {
                        distinctKeys.Add(contentId);
                    }

                    continue;
                }

                // Unlike TryResolveExistingImage, the local-path test runs here before the
                // external test.
                string localPath;
                if (TryGetLocalPath(src, out localPath))
                {
                    string fileName = Path.GetFileName(localPath);
                    if (!string.IsNullOrWhiteSpace(fileName))
                    {
                        distinctKeys.Add(fileName);
                    }

                    continue;
                }

                if (IsExternalImageReference(src))
                {
                    continue;
                }

                // Any query and fragment are stripped, so "a.png#x" and "a.png?y" both count as
                // "a.png".
                string fileNameReference = GetReferenceFileName(src);
                if (!string.IsNullOrWhiteSpace(fileNameReference))
                {
                    distinctKeys.Add(fileNameReference);
                }
            }

            return distinctKeys;
        }

        /// <summary>
        /// Changes the tracked entity in place; the backfilled ContentID persists only if the
        /// caller saves the context.
        /// </summary>
        private static void NormalizeExistingImage(CampaignImage image)
        {
            if (image == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(image.ContentID))
            {
                image.ContentID = image.FileName;
            }
        }

        /// <summary>
        /// A cid: value is looked up by ContentID first, then by FileName. Any other non-external,
        /// non-local src is reduced to its last segment and looked up by FileName first, then by
        /// ContentID. Example: "images/logo.png?v=3" looks up "logo.png".
        /// </summary>
        private static bool TryResolveExistingImage(
            string src,
            IDictionary<string, CampaignImage> existingByFileName,
            IDictionary<string, CampaignImage> existingByContentId,
            out CampaignImage matchedImage)
        {
            matchedImage = null;

            if (src.StartsWith("cid:", StringComparison.OrdinalIgnoreCase))
            {
                string contentId = src.Substring(4).Trim();
                if (!string.IsNullOrWhiteSpace(contentId))
                {
                    if (existingByContentId.TryGetValue(contentId, out matchedImage))
                    {
                        return true;
                    }

                    if (existingByFileName.TryGetValue(contentId, out matchedImage))
                    {
                        return true;
                    }
                }

                return false;
            }

            if (IsExternalImageReference(src))
            {
                return false;
            }

            string localPath;
            // Local paths return false so the caller can take its file route, which reads the file
            // or reuses a temp match.
            if (TryGetLocalPath(src, out localPath))
            {
                return false;
            }

            string reference = GetReferenceFileName(src);
            if (string.IsNullOrWhiteSpace(reference))
            {
                return false;
            }

            if (existingByFileName.TryGetValue(reference, out matchedImage))
            {
                return true;
            }

            return existingByContentId.TryGetValue(reference, out matchedImage);
        }

        private static bool TryMatchTempImage(
            string localPath,
            IDictionary<string, CampaignImage> existingByFileName,
            out CampaignImage matchedImage)
        {
            matchedImage = null;

            if (string.IsNullOrWhiteSpace(localPath))
            {
                return false;
            }

            // Only paths containing this marker segment may be matched to existing rows by bare
            // file name; other local files always become new rows.
            if (localPath.IndexOf("VirtualMailer_Editor", StringComparison.OrdinalIgnoreCase) < 0)
            {
                return false;
            }

            string fileName = Path.GetFileName(localPath);
            return !string.IsNullOrWhiteSpace(fileName)
                && existingByFileName.TryGetValue(fileName, out matchedImage);
        }

        private static CampaignImage CreateCampaignImage(
            int campaignId,
            string localPath,
            IDictionary<string, CampaignImage> existingByFileName)
        {
            // A file without an extension is stored with ".bin" so the generated name always has
            // one.
            string extension = Path.GetExtension(localPath);
            if (string.IsNullOrWhiteSpace(extension))
            {
                extension = ".bin";
            }

            string baseName = SanitizeBaseFileName(Path.GetFileNameWithoutExtension(localPath));
            string fileName = GenerateUniqueFileName(baseName, extension, existingByFileName);

            // The bytes are read now, so the row keeps a copy of the file as it was during this
            // sync.
            return new CampaignImage
            {
                CampaignID = campaignId,
                FileName = fileName,
                ContentID = fileName,
                Content = File.ReadAllBytes(localPath)
            };
        }

        /// <summary>
        /// Keeps the plain name when it is free. Otherwise it appends an underscore and a 32-digit
        /// hex Guid, e.g. "logo.png" taken gives "logo_&lt;32 hex&gt;.png", and retries until the
        /// name is unused. The check ignores case, as the dictionary does.
        /// </summary>
        private static string GenerateUniqueFileName(
            string baseName,
            string extension,
            IDictionary<string, CampaignImage> existingByFileName)
        {
            string fileName = baseName + extension;
            if (!existingByFileName.ContainsKey(fileName))
            {
                return fileName;
            }

            fileName = string.Format("{0}_{1:N}{2}", baseName, Guid.NewGuid(), extension);
            while (existingByFileName.ContainsKey(fileName))
            {
                fileName = string.Format("{0}_{1:N}{2}", baseName, Guid.NewGuid(), extension);
            }

            return fileName;
        }

        /// <summary>
        /// A blank name becomes "image", and each character the platform forbids in file names
        /// becomes '_'. For example, on Windows "a:b" becomes "a_b".
        /// </summary>
        private static string SanitizeBaseFileName(string value)
        {
            string normalized = string.IsNullOrWhiteSpace(value) ? "image" : value.Trim();
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                normalized = normalized.Replace(invalidChar, '_');
            }

            return string.IsNullOrWhiteSpace(normalized) ? "image" : normalized;
        }

        /// <summary>
        /// Takes the text before '?' and then before '#', turns '/' into the platform separator,
        /// and keeps the last segment. Example: "img/a.png?x#y" gives "a.png".
        /// </summary>
        private static string GetReferenceFileName(string src)
        {
            if (string.IsNullOrWhiteSpace(src))
            {
                return string.Empty;
            }

            string reference = src;
            int queryIndex = reference.IndexOf('?');
            if (queryIndex >= 0)
            {
                reference = reference.Substring(0, queryIndex);
            }

            int fragmentIndex = reference.IndexOf('#');
            if (fragmentIndex >= 0)
            {
                reference = reference.Substring(0, fragmentIndex);
            }

            reference = reference.Replace('/', Path.DirectorySeparatorChar);
            return Path.GetFileName(reference);
        }

        /// <summary>
        /// Absolute file URIs give Uri.LocalPath, which decodes escapes such as %20. UNC prefixes
        /// and rooted paths count as local too. Path.IsPathRooted also accepts a leading slash, so
        /// "/images/a.png" counts as a local path.
        /// </summary>
        private static bool TryGetLocalPath(string src, out string localPath)
        {
            localPath = null;

            if (string.IsNullOrWhiteSpace(src))
            {
                return false;
            }

            string normalized = HtmlEntity.DeEntitize(src).Trim();
            Uri uri;
            if (Uri.TryCreate(normalized, UriKind.Absolute, out uri) && uri.IsFile)
            {
                localPath = uri.LocalPath;
                return true;
            }

            if (normalized.StartsWith("\\\\", StringComparison.OrdinalIgnoreCase)
                || Path.IsPathRooted(normalized))
            {
                // Forward slashes are switched to the platform separator before the path reaches
                // File.Exists and the name functions.
                localPath = normalized.Replace('/', Path.DirectorySeparatorChar);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Treats http, https, data URIs and protocol-relative "//" sources as external; these are
        /// never stored.
        /// </summary>
        private static bool IsExternalImageReference(string src)
        {
            return src.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                   || src.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                   || src.StartsWith("data:", StringComparison.OrdinalIgnoreCase)
                   || src.StartsWith("//", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns only the body's inner HTML when a body exists, so html and head wrappers are
        /// dropped; fragment input is returned whole.
        /// </summary>
        private static string GetNormalizedHtml(HtmlDocument document)
        {
            HtmlNode body = document.DocumentNode.SelectSingleNode("//body");
            if (body == null)
            {
                return document.DocumentNode.InnerHtml;
            }

            return body.InnerHtml;
        }
    }
}
