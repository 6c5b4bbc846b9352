/*
 * Tracks a list of available languages, the selected language, the one selected before it, and the
 * list's neutral language, which is found once when the object is built. Every selection goes
 * through the SelectedLanguage setter, either directly or via SetLanguageByAbbr. The setter
 * rejects languages not in the list with an ArgumentOutOfRangeException whose text comes from
 * Program.Translator. It then records the previous selection, stores the new one and fires
 * BeforeLanguageChange and then AfterLanguageChange. An exception thrown by a handler is caught
 * there and shown in a message box instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// 言語の管理
    /// </summary>
    internal class LanguageMng : System.ComponentModel.INotifyPropertyChanged
    {
        // 利用可能な言語リスト
        private System.Collections.Generic.IList<Spirit.TranslationManager.Language> listLngs;

        // 選択されている言語
        private Spirit.TranslationManager.Language selLanguage;

        // ニュートラルな言語
        private Spirit.TranslationManager.Language neutLanguage;

        // １つ前の言語
        private Spirit.TranslationManager.Language prevSelLanguage;

        /// <summary>
        /// Both events are raised only after the new language has been stored, and each receives
        /// that new language.
        /// </summary>
        public event Action<Spirit.TranslationManager.Language> BeforeLanguageChange;
        public event Action<Spirit.TranslationManager.Language> AfterLanguageChange;


        // 言語が切り替わった際、それを通知する
        private void raiseAction(Action<Spirit.TranslationManager.Language> act, Spirit.TranslationManager.Language lng)
        {
            // With no subscribers the delegate is null, so a language change without listeners
            // simply does nothing here.
            if (act != null)
            {
                act(lng);
            }
        }

        public LanguageMng()
        {
            listLngs = new List<Spirit.TranslationManager.Language>();
            initialization();
        }

        /// <summary>
        /// The caller's list object itself is kept, so later additions show up in Contain and
        /// SetLanguageByAbbr, but NeutralLanguage is not recomputed. The list must not be null,
        /// because findNeutralLanguage enumerates it.
        /// </summary>
        public LanguageMng(System.Collections.Generic.IList<Spirit.TranslationManager.Language> listLngs)
        {
            this.listLngs = listLngs;
            initialization();
        }

        private void initialization()
        {
            selLanguage = null;
            prevSelLanguage = null;
            neutLanguage = findNeutralLanguage();
        }

        /// <summary>
        /// 現在設定されている言語
        /// </summary>
        public Spirit.TranslationManager.Language SelectedLanguage
        {
            get
            {
                return selLanguage;
            }

            // A null value fails Contain and throws. Re-selecting the current language passes,
            // fires both events again and makes PreviousSelectedLanguage equal to it.
            set
            {
                // ArgumentOutOfRangeException
                if (!Contain(value))
                {
                    // 該当する言語が見つかりませんでした。"
                    throwExceptionWithMessage(17);
                }

                // This runs before the try block. If a handler throws, both the previous and the
                // new selection are already stored, and only the message box reports the failure.
                PreviousSelectedLanguage = SelectedLanguage;

                try
                {
                    this.selLanguage = value;

                    // 言語変更通知
                    raiseAction(BeforeLanguageChange, SelectedLanguage);
                    raiseAction(AfterLanguageChange, SelectedLanguage);

                }
                catch (Exception)
                {
                    // Only handler exceptions land here; the out-of-range exception for an unknown
                    // language is thrown outside the try and reaches the caller.
                    MessageBox.Show(getMessageText(18));
                }
            }
        }

        /// <summary>
        /// ひとつ前に選択されていた言語
        /// </summary>
        public Spirit.TranslationManager.Language PreviousSelectedLanguage
        {
            get
            {
                return prevSelLanguage;
            }

            private set
            {
                prevSelLanguage = value;
            }
        }

        /// <summary>
        /// ニュートラルな言語
        /// </summary>
        public Spirit.TranslationManager.Language NeutralLanguage
        {
            get
            {
                return neutLanguage;
            }

            private set
            {
                neutLanguage = value;
            }
        }

        /// <summary>
        /// 言語リスト
        /// </summary>
        public System.Collections.Generic.IList<Spirit.TranslationManager.Language> LanguageList
        {
            get
            {
                return listLngs;
            }

            private set
            {
                listLngs = value;
            }
        }

        /// <summary>
        /// 中立言語をリストから探して返す
        /// </summary>
        /// <returns>中立言語</returns>
        private Language findNeutralLanguage()
        {
            // Returns the first neutral entry in list order, or null when no entry is neutral.
            foreach (Language lng in listLngs)
            {
                if (lng.Neutral)
                {
                    // 中立言語
                    return lng;
                }
            }

            return null;
        }

        /// <summary>
        /// 指定された言語がリストに含まれているかを評価して返す
        /// </summary>
        /// <param name="lng">評価する言語</param>
        /// <returns>含まれている場合はtrueを、含まれていない場合はfalseを返す</returns>
        public bool Contain(Spirit.TranslationManager.Language lng)
        {
            // An empty list or a null language counts as not contained, which is why the setter
            // rejects null.
            if (listLngs == null || listLngs.Count == 0 || lng == null)
            {
                return false;
            }

            foreach (Language roopLng in listLngs)
            {
                // リスト内に存在している場合
                if (roopLng.Equals(lng))
                {
                    return true;
                }
            }

            // リスト内に存在しない
            return false;
        }

        /// <summary>
        /// Abbreviationで切り替える
        /// </summary>
        /// <param name="Abbr">言語の略称</param>
        /// <returns>切り替えた場合はtrue</returns>
        public bool SetLanguageByAbbr(string Abbr)
        {
            foreach (Language lng in LanguageList)
            {
                // This is an exact, case-sensitive string comparison. The first match wins, and if
                // nothing matches, false is returned with the selection unchanged.
                if (lng.Abbreviation == Abbr)
                {
                    SelectedLanguage = lng;
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// メッセージ番号からメッセージを返す
        /// </summary>
        /// <param name="messageNumber">メッセージ番号</param>
        /// <returns>メッセージ</returns>
        private string getMessageText(int messageNumber)
        {
            // Message numbers are resolved through the shared translator, so the text follows its
            // current language.
            return Program.Translator.getTextByID(messageNumber);
        }

        /// <summary>
        /// 例外処理の共通部分を関数化（メッセージ番号指定）
        /// </summary>
        /// <param name="messageNumber">メッセージ番号</param>
        private void throwExceptionWithMessage(int messageNumber)
        {
            string strErr = getMessageText(messageNumber);
            // This always throws, so callers such as the SelectedLanguage setter never continue
            // past it.
            throw new ArgumentOutOfRangeException(strErr);
        }


        #region INotifyPropertyChanged メンバ
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                // The event is raised with this manager as the sender and the property name the
                // caller passes in.
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

    }
}
