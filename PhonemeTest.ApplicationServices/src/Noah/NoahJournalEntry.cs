/*
 * Turns free-text notes into a Noah journal entry, with the first line as a short description and
 * the whole text as an RTF body. NoahJournalEntryFactory.Create splits the notes into lines and
 * trims the first line with an ellipsis for the description. It renders all lines as one WPF
 * FlowDocument paragraph with line breaks and saves that as RTF. NoahJournalEntry only holds the
 * result and reports the fixed format 100 with extension 0.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using Norlebex.Core;
using Norlebex.Core.Logging;
using Norlebex.NoahIntegration.Module;

namespace Norlebex.PhonemeTest.ApplicationServices.Noah
{
    public class NoahJournalEntry : INoahJournalEntry
    {
        public const short ActionFormat = 100;
        public const short ActionFormatExt = 0;
        private readonly string _description;
        private readonly byte[] _body;

        public NoahJournalEntry(string description, byte[] body)
        {
            _description = description;
            _body = body;
        }

        public short Format
        {
            get
            {
                return ActionFormat;
            }
        }

        public short FormatExt
        {
            get
            {
                return ActionFormatExt;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
        }

        public byte[] Body
        {
            get
            {
                return _body;
            }
        }
    }

    public class NoahJournalEntryFactory : INoahJournalEntryFactory
    {
        private static readonly string[] Separator = new[] { Environment.NewLine, "\n", "\r", "\r\n" };
        private const string Ellipsis = "...";
        private readonly ILogService _logService;

        public NoahJournalEntryFactory([LogServiceName] ILogService logService)
        {
            _logService = logService;
        }

        public INoahJournalEntry Create(string notesString)
        {
            // Null or empty notes give an empty description and an empty body, not the "-" used
            // when only the first line is blank.
            if (string.IsNullOrEmpty(notesString))
            {
                return new NoahJournalEntry(string.Empty, new byte[] { });
            }

            // StringSplitOptions.None keeps empty lines. "Hello\n\nWorld" gives "Hello", "" and
            // "World", which makes description "Hello" and a three-line body with the blank line
            // kept.
            string[] lines = notesString.Split(Separator, StringSplitOptions.None);

            return new NoahJournalEntry(GetDescription(lines), GetBody(lines));
        }

        private static string GetDescription(string[] lines)
        {
            // Split always returns at least one element, so lines[0] exists.
            string trimmedDescription = TrimWithCharacterEllipsis(lines[0], NoahActionExtensions.MaxCharactersOfDescription);
            if (string.IsNullOrEmpty(trimmedDescription))
            {
                return "-";
            }
            return trimmedDescription;
        }

        private static string TrimWithCharacterEllipsis(string description, int maxCharacters)
        {
            if (description.Length > maxCharacters)
            {
                // The result is exactly maxCharacters long including the ellipsis. With a limit of
                // 10, a 12-character line keeps its first 7 characters plus "...". The limit must
                // be at least 3, or Substring fails.
                return description.Substring(0, maxCharacters - Ellipsis.Length) + Ellipsis;
            }
            return description;
        }

        private byte[] GetBody(string[] lines)
        {
            return PlainTextToRtf(lines);
        }

        private byte[] PlainTextToRtf(string[] lines)
        {
            return FlowDocumentToRtf(PlainTextToFlowDocument(lines));
        }

        private FlowDocument PlainTextToFlowDocument(string[] lines)
        {
            var paragraph = new Paragraph();
            var flowDocument = new FlowDocument(paragraph);

            for (int i = 0; i < lines.Length; i++)
            {
                paragraph.Inlines.Add(lines[i]);
                // A LineBreak goes between lines but not after the last one, so the body has no
                // trailing break.
                if (i != lines.Length - 1)
                {
                    paragraph.Inlines.Add(new LineBreak());
                }
            }

            return flowDocument;
        }

        private byte[] FlowDocumentToRtf(FlowDocument flowDocument)
        {
            var textRange = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);

            byte[] body;
            if (textRange.CanSave(DataFormats.Rtf))
            {
                using (var ms = new MemoryStream())
                {
                    textRange.Save(ms, DataFormats.Rtf);
                    body = ms.ToArray();
                }
            }
            else
            {
                // The entry is still created, with an empty body and only this warning as trace.
                _logService.Warn("RTF format is not supported. The body of the noah journal entry will be empty!");
                return new byte[] { };
            }

            return body;
        }
    }
}
