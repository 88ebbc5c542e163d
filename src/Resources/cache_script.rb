#==============================================================================
# BlacksmithCache
#------------------------------------------------------------------------------
# Writes the file "BlacksmithCache" into the game's folder: the names of the
# game's weapons, armors, items, states and elements, one a line in the order
# of their ids, and the game's word for gold. Drop that file on the anvil of
# the Blacksmith Configuration program to import them.
#
# How to use:
#   - Paste this script into the script editor, above Main.
#   - Run the game once (a test play is enough): the file is written as the
#     game starts.
#   - Delete the script again.
#==============================================================================

File.open('BlacksmithCache', 'wb') do |file|
  [['[WEAPONS]', 'Data/Weapons.rxdata'], ['[ARMORS]', 'Data/Armors.rxdata'],
   ['[ITEMS]', 'Data/Items.rxdata'], ['[STATES]', 'Data/States.rxdata']].each do |section|
    file.write(section[0] + "\n")
    data = load_data(section[1])
    # Index 0 holds nil: ids start at 1.
    for id in 1...data.size
      file.write((data[id] == nil ? '' : data[id].name) + "\n")
    end
  end
  system = load_data('Data/System.rxdata')
  file.write("[ELEMENTS]\n")
  for id in 1...system.elements.size
    file.write(system.elements[id].to_s + "\n")
  end
  file.write("[GOLD]\n" + system.words.gold + "\n")
end
