/*
 * Looks up user-facing migration texts (prompts, progress labels, button captions, file-conflict
 * and result messages) in a fixed two-level table that is built once when the type is first used.
 * LoadString picks the language in three steps. It assigns English first, then tries the LCID
 * stored in a per-user environment variable, then the current UI culture's LCID. Each failed
 * lookup is caught, so the last successful assignment is the result. The text comes back
 * unformatted, so the {0}/{1} patterns still carry their placeholders for the caller to fill.
 * Nothing is cached: every call reads the environment variable and the culture again, so a changed
 * setting shows on the next call.
 */
using System.Collections.Generic;
using System;
using Autodesk.Catalyst.Components.Core.Localization;

namespace Autodesk.Catalyst.PlugIns.LandeLia.Migrators
{
    /// <summary>
    /// Static table of localized migration messages; LoadString is the only way in, and it never
    /// throws to its caller.
    /// </summary>
    class NitrogenToNitrousRes 
    {
        #region LoadString moved from COM Inventor Publisher
        /// <summary>
        /// Keyed first by resource id, then by Windows LCID as a decimal string. Every id carries
        /// the same nine LCIDs, so a lookup for one of them never misses. Entries with {0}/{1} are
        /// string.Format patterns and must keep their placeholders in every language.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> mMessages = new Dictionary<string, Dictionary<string, string>>() {
            {
                "IDS_MIGRATION_PROMPT_MSG", new Dictionary<string, string>() {
                    {"1033", "Now you can migrate your online mobile documents to Autodesk 360."},
                    {"1031", "Sie können Ihre Mobile Online-Dokumente jetzt zu Autodesk 360 migrieren."},
                    {"1041", "オンライン モバイル ドキュメントを Autodesk 360 にマイグレーションするだけで、インストラクションを Web だけでなく、モバイル デバイスでもアクセスできます。"},
                    {"2052", "现在，您可以将联机 Mobile 文档移植到 Autodesk 360。"},
                    {"1036", "Vous pouvez maintenant migrer vos documents mobiles en ligne sur Autodesk 360."},
                    {"3082", "Ahora se pueden migrar los documentos móviles en línea a Autodesk 360."},
                    {"1040", "Ora è possibile eseguire la migrazione dei documenti Mobile in linea ad Autodesk 360."},
                    {"1049", "Теперь можно выполнить перенос онлайн-документов для мобильных устройств в Autodesk 360."},
                    {"2070", "Agora é possível migrar seus documentos móveis on-line para o Autodesk 360."}
                }
            },
            {
                "IDS_MIGRATION_PROMPT_OPTIONS", new Dictionary<string, string>() {
                    {"1033", "Press Yes to migrate all your online mobile documents. Press No, and you only can access your files in the legacy folder with the latest Inventor Publisher Mobile Viewer."},
                    {"1031", "Klicken Sie auf Ja, um alle Ihre mobilen Online-Dokumente zu migrieren. Wenn Sie auf Nein klicken, können Sie auf Ihre Dateien in dem Ordner der Vorgängerversion nur mit dem aktuellen Inventor Publisher Mobile Viewer zugreifen."},
                    {"1041", "すべてのオンライン モバイル ドキュメントをマイグレーションするには、[はい]を押します。[いいえ]を押すと、最新の Inventor Publisher Mobile Viewer でのみ legacy フォルダのファイルにアクセスできます。"},
                    {"2052", "按“是”可移植所有联机 Mobile 文档。按“否”仅可使用最新的 Inventor Publisher Mobile Viewer 访问旧文件夹中的文件。"},
                    {"1036", "Appuyez sur Oui pour migrer tous vos documents mobiles en ligne. Appuyez sur Non pour accéder à vos fichiers dans le dossier hérité avec la dernière version d'Inventor Publisher Mobile Viewer."},
                    {"3082", "Pulse Sí para migrar todos sus documentos móviles en línea. Pulse No para acceder a sus archivos solamente desde la carpeta de archivos existentes con la versión más reciente de Inventor Publisher Mobile Viewer."},
                    {"1040", "Premere Sì per eseguire la migrazione di tutti i documenti Mobile in linea. Premere No, e sarà possibile accedere soltanto ai file nella cartella Legacy con la versione più recente di Inventor Publisher Mobile Viewer."},
                    {"1049", "Для выполнения переноса всех онлайн-документов для мобильных устройств нажмите \"Да\". Для получения доступа к файлам в унаследованной папке с помощью последней версии приложения Inventor Publisher Mobile Viewer нажмите \"Нет\"."},
                    {"2070", "Clique em Sim para migrar todos os documentos móveis on-line. Clique em Não, e possível somente acessar os seus arquivos em uma pasta Legacy que tenha o Inventor Publisher Mobile Viewer mais recente."}
                }
            },
            {
                "IDS_CHECK_DOCUMENTS_MSG", new Dictionary<string, string>() {
                    {"1033", "Check your online mobile documents..."},
                    {"1031", "Prüfen Sie Ihre Mobile Online-Dokumente..."},
                    {"1041", "オンライン モバイル ドキュメントをチェック中..."},
                    {"2052", "正在检查您的联机 Mobile 文档..."},
                    {"1036", "Vérification de vos documents mobiles en ligne…"},
                    {"3082", "Compruebe sus documentos móviles en línea…"},
                    {"1040", "Verifica dei documenti Mobile in linea in corso..."},
                    {"1049", "Проверка онлайн-документов для мобильных устройств..."},
                    {"2070", "Verifique os seus documentos móveis on-line..."}
                }
            },
            {
                "IDS_CANCEL", new Dictionary<string, string>() {
                    {"1033", "Cancel"},
                    {"1031", "Abbrechen"},
                    {"1041", "キャンセル"},
                    {"2052", "取消"},
                    {"1036", "Annuler"},
                    {"3082", "Cancelar"},
                    {"1040", "Annulla"},
                    {"1049", "Отмена"},
                    {"2070", "Cancelar"}
                }
            },
            {
                "IDS_MIGRATE_DOCUMENT_MSG", new Dictionary<string, string>() {
                    {"1033", "Migrating your online mobile documents…"},
                    {"1031", "Mobile Online-Dokumente werden migriert..."},
                    {"1041", "オンライン モバイル ドキュメントをマイグレーション中..."},
                    {"2052", "正在移植您的联机 Mobile 文档..."},
                    {"1036", "Migration de vos documents mobiles en ligne..."},
                    {"3082", "Migrando los documentos móviles en línea..."},
                    {"1040", "Migrazione dei documenti Mobile in linea in corso..."},
                    {"1049", "Перенос онлайн-документов для мобильных устройств..."},
                    {"2070", "Migrando os seus documentos móveis on-line..."}
                }
            },
            {
                "IDS_STOP", new Dictionary<string, string>() {
                    {"1033", "Stop"},
                    {"1031", "Beenden"},
                    {"1041", "停止"},
                    {"2052", "停止"},
                    {"1036", "Arrêter"},
                    {"3082", "Detener"},
                    {"1040", "Interrompi"},
                    {"1049", "Стоп"},
                    {"2070", "Parar"}
                }
            },
            {
                "IDS_FILENAME_CONFLICT_MSG", new Dictionary<string, string>() {
                    {"1033", "{0} already exists in Autodesk 360."},
                    {"1031", "{0} existiert bereits in Autodesk 360."},
                    {"1041", "{0} は Autodesk 360に既に存在します。"},
                    {"2052", "Autodesk 360 中已存在 {0}。"},
                    {"1036", "{0} existe déjà dans Autodesk 360."},
                    {"3082", "{0} ya existe en Autodesk 360."},
                    {"1040", "{0} esiste già in Autodesk 360."},
                    {"1049", "Файл {0} уже имеется в Autodesk 360."},
                    {"2070", "{0} já existe no Autodesk 360."}
                }
            },
            {
                "IDS_FILENAME_CONFLICT_OPTIONS", new Dictionary<string, string>() {
                    {"1033", "Press Yes to replace the file in Autodesk 360. Press No to skip this file migration."},
                    {"1031", "Klicken Sie auf Ja, um die Datei in Autodesk 360 zu ersetzen. Klicken Sie auf Nein, um diese Datei zu überspringen."},
                    {"1041", "[はい]を押すと、Autodesk 360 のファイルが置換されます。[いいえ]を押すと、ファイル マイグレーションをスキップします。"},
                    {"2052", "按“是”可在 Autodesk 360 中替换该文件。按“否”可跳过该文件移植。"},
                    {"1036", "Appuyez sur Oui pour remplacer le fichier dans Autodesk 360. Appuyez sur Non pour ignorer la migration du fichier."},
                    {"3082", "Pulse Sí para reemplazar el archivo en Autodesk 360. Pulse No para omitir la migración de este archivo."},
                    {"1040", "Premere Sì per sostituire il file in Autodesk 360. Fare clic su No per saltare la migrazione di questo file."},
                    {"1049", "Для замены файла в Autodesk\u00A0360 нажмите \"Да\". Для отмены переноса нажмите \"Нет\"."},
                    {"2070", "Clique em Sim para substituir o arquivo no Autodesk 360. Clique em Não para ignorar a migração de arquivos."}
                }
            },
            {
                "IDS_MIGRATION_RESULT_REPORT_MSG", new Dictionary<string, string>() {
                    {"1033", "{0} of {1} online mobile documents migrated. You can view the documents in Autodesk 360 or retry the failed migration the next time you sign in."},
                    {"1031", "{0} von {1} mobilen Online-Dokumenten wurden migriert. Sie können die Dokumente in Autodesk 360 ansehen oder bei der nächsten Anmeldung die fehlgeschlagene Migration erneut versuchen."},
                    {"1041", "{1} 個のオンライン モバイル ドキュメント中 {0} 個のマイグレーションが完了しました。Autodesk 360 でドキュメントを表示するか、次回のサインイン時に、失敗したマイグレーションを再試行できます。"},
                    {"2052", "已移植 {0} 个联机 Mobile 文档，共 {1} 个。您可以在 Autodesk 360 中查看这些文档，或在下次登录时重试失败的移植。"},
                    {"1036", "Documents mobiles en ligne migrés\u00A0: {0} sur {1}. Vous pouvez afficher les documents dans Autodesk 360 ou réessayer la migration échouée lors de la prochaine connexion."},
                    {"3082", "Se han migrado {0} de {1} documentos móviles en línea. Puede ver los documentos en Autodesk 360 o volver realizar la migración fallida la próxima vez que inicie sesión."},
                    {"1040", "{0} di {1} documenti Mobile in linea migrati. È possibile visualizzare i documenti in Autodesk 360 o riprovare ad eseguire la migrazione non riuscita al successivo accesso."},
                    {"1049", "Перенесено онлайн-документов для мобильных устройств: {0} из {1}. Просмотреть документы в Autodesk\u00A0360 или повторить перенос файлов, которые не удалось перенести, можно при следующем входе в систему."},
                    {"2070", "{0} de {1} de documentos móveis online migrados. Você pode visualizar os documentos do Autodesk 360 ou tentar novamente a migração com falha na próxima vez que efetuar login."}
                }
            },
            {
                "IDS_ALREADY_MIGRATED_MSG", new Dictionary<string, string>() {
                    {"1033", "All your online mobile documents have been migrated to Autodesk 360."},
                    {"1031", "Alle Ihre Mobile Online-Dokumente wurden zu Autodesk 360 migriert."},
                    {"1041", "すべてのオンライン モバイル ドキュメントが Autodesk 360 にマイグレーションされました。"},
                    {"2052", "所有联机 Mobile 文档都已移植到 Autodesk 360。"},
                    {"1036", "Tous vos documents mobiles en ligne ont été migrés sur Autodesk 360."},
                    {"3082", "Se han migrado todos sus documentos móviles en línea a Autodesk 360."},
                    {"1040", "Tutti i documenti Mobile in linea sono stati migrati ad Autodesk 360."},
                    {"1049", "Все онлайн-документы для мобильных устройств перенесены в Autodesk 360."},
                    {"2070", "Todos os seus documentos móveis on-line foram migrados para o Autodesk 360."}
                }
            }
        };

        /// <summary>
        /// Returns the text for id in the user's language. The order is the LCID in the user-scope
        /// environment variable, then the current UI culture's LCID, then English ("1033"). An
        /// unknown id gives an empty string.
        /// </summary>
        public static String LoadString(String id)
        {
            // Stays empty when id is not in the table, because the indexer throws and the outer
            // catch swallows it.
            String value = "";
            // The outer try is what keeps LoadString from throwing. A null id makes the indexer
            // throw ArgumentNullException, and an unknown id makes it throw KeyNotFoundException.
            // Both end in the empty catch below and return "". An exception thrown later, from
            // either locale lookup, also lands there, and value then holds whatever was last
            // assigned.
            try 
            {
                // The Dictionary indexer throws KeyNotFoundException for an unknown id rather than
                // returning null, so the null check below never decides anything for a missing id.
                Dictionary<String, String> msg_res = mMessages[id];
                // Every inner dictionary in mMessages is created non-null in the initializer, and
                // the field is private and readonly. So for any id that is found, this test is
                // always true.
                if (msg_res != null)
                {
                    //default value: English
                    value = msg_res["1033"];
                    // English is assigned before this block so that a failed locale lookup still
                    // leaves a usable value behind.
                    try
                    {
                        // The value must be a decimal LCID string such as "1031". Any other value,
                        // or a language outside the nine, misses the inner table and falls through
                        // to the UI culture.
                        String locale_id = System.Environment.GetEnvironmentVariable("McGraw_SP2_LOCALE_ID", System.EnvironmentVariableTarget.User);
                        // The User target reads the per-user environment store, not this process's
                        // own environment block. A variable set only inside the running process
                        // with the default target is therefore not seen here. Keys are compared
                        // exactly, so a value such as " 1031" with a leading space, or a culture
                        // name like "de-DE", misses the table just as an unlisted LCID does.
                        if (locale_id == null)
                        {
                            // Throwing sends a missing variable to the same culture fallback as an
                            // unknown LCID.
                            throw new Exception("This variable was not found");
                        }
                        // Because value is assigned only when this indexer succeeds, a miss leaves
                        // the English text in place before the catch runs. A hit wins over the UI
                        // culture entirely. For example, a variable of "1031" gives the German
                        // text even when the UI culture is French (1036), and the culture is never
                        // consulted.
                        value = msg_res[locale_id];
                    }
                    catch (Exception)
                    {
                        // Fallback to the UI culture. If its LCID is not in the table, this
                        // indexer throws out of the catch block to the outer catch, and value
                        // keeps the English text set earlier. For example, LCID 1043 produces
                        // "1043", which misses and gives English.
                        System.Globalization.CultureInfo culture = Autodesk.Catalyst.Components.Core.Localization.LocalizationUtils.CurrentUICulture;
                        // A hit here also replaces English when the variable held an unlisted
                        // LCID. For example, variable "1043" with UI culture 1049 misses at the
                        // first lookup and then gives the Russian text. Only the exact LCIDs in
                        // the table match. A regional variant of a listed language whose LCID is
                        // not one of the nine, such as 2055 where only 1031 is listed, misses here
                        // and keeps English.
                        value = msg_res[Convert.ToString(culture.LCID)];
                    }
                }
            }
            catch (Exception) 
            {
            }
            // The result is never null. value starts as "", and every later assignment comes from
            // the table, whose strings are all non-null. A caller gets one of three things: "" for
            // an unknown or null id, the English text, or one of the eight other languages.
            return value;
        }
        #endregion
    }
}
